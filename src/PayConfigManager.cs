using System.Collections.Generic;

// One price: in coins or diamonds (the first one set wins), in money (yuan), in fragments of
// buyInFragmentId; priceInLess is the pack of the missing currency offered when the player is short.
public class PayConfigItem
{
    public int id;
    public int priceInCoin;
    public int priceInDiamond;
    public float priceInMoney;
    public int priceInLess;
    public int priceInFragment;
    public int buyInFragmentId;
}

// The prices by pay config id, from the "payConfig" config.
public class PayConfigManager
{
    private static Dictionary<int, PayConfigItem> configs = new Dictionary<int, PayConfigItem>();

    // The editor's default pay config (Testing.CreateDefaultPayConfig): a plain template of three default items.
    public PayConfigManager()
    {
        List<PayConfigItem> list = new List<PayConfigItem> { new PayConfigItem(), new PayConfigItem(), new PayConfigItem() };
        FileUtil.writeConfigToFile("tmp_pay_config", list, false);
    }

    public static void Initialize()
    {
        List<PayConfigItem> list = new List<PayConfigItem>();
        FileUtil.loadConfig<List<PayConfigItem>>("payConfig", ref list);
        configs.Clear();
        foreach (PayConfigItem item in list)
        {
            configs[item.id] = item;
        }
    }

    // null for an id that has no price
    public static PayConfigItem getPayConfig(int id)
    {
        PayConfigItem item;
        configs.TryGetValue(id, out item);
        return item;
    }
}
