/*
 * Upgrade panel for the driver chosen in DriverManager.SelectedDriverID. Refresh rebuilds the
 * data, two model copies and the labels, in that order, because the UI uses the price fields set
 * by InitData. The panel refreshes whenever an item tagged "rider" is upgraded, which is how a
 * successful LevelUp is redrawn. Upgrades try fragments first, then coins or diamonds, then a
 * payment flow whose callback retries the upgrade.
 */
using UnityEngine;
//领航员升级面板
public class DriverUpdradeUI : MonoBehaviour {

	public const string Name = "RiderLevelUpPanel";
    public GameObject nowModel; 
    public GameObject nextModel;
    public GameObject nextLevelObject;
    public GameObject maxLevelSprite;
    public UISprite petNum;
    public UISprite[] nowQuality;
    public UISprite[] nextQuality;
    public Transform nowPetPosition;
    public Transform nextPetPosition;
    public UILabel evolveProcess;

    public UILabel crurSkillInfo;
    public UILabel nextSkillInfo;

    public UISprite petAvatar;
    public UISprite petNameSpriteNow;
    public UISprite petNameSpriteNext;

    public UILabel nameLabel1;
    public UILabel nameLabel2;

    /// <summary>
    /// Name sprites indexed by level - 1, so these five entries cover levels 1..5.
    /// </summary>
    private string[] petSpriteName = new string[]{
                                                    "cw_jinhuabaidi",
                                                    "cw_jinhualandi",
                                                    "cw_jinhualvdi",
                                                    "cw_jinhuazidi",
                                                    "cw_jinhuachengdi"
                                                };

    public UISprite costItemSprite;
    public UILabel priceLabel;


    /// <summary>
    /// Currency of the next single-step upgrade; AVATORINVALID marks a step that has no coin or
    /// diamond price.
    /// </summary>
    private ItemID itemId = ItemID.AVATORINVALID;
    private int price = 0;

    private static DriverUpdradeUI m_instance;
    private DriverManager dManager;
    private int driverId;//当前操作的领航员Id
    private DriverAttribute da;
    private Item driverItem;
    private PayConfigItem payConfig;//升级消耗
    private PayConfigItem maxLevelPayConfig;//升满消耗
    void Awake()
    {
		m_instance = this;
        // The listener added here is removed in OnDestroy.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnDriverUpgradeEvent);
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnDriverUpgradeEvent);
    }
    public void OnDriverUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        // Only rider items refresh this panel; other item upgrades are ignored.
        if (item.tag == "rider")
            Refresh();

    }
    void OnEnable()
    {
        dManager = DriverManager.ShareDriverManager();
        driverId = dManager.SelectedDriverID;
        Refresh();
        
    }
    private void Refresh()
    {
        InitData();
        InitModel();
        InitUI();
    }
    private void InitData()
    {
        da = dManager.GetDriverAttribute(driverId);
        driverItem = dManager.GetDriverItem(driverId);
        payConfig = da.GetUpgradrPrice();
        maxLevelPayConfig = da.GetUpgradeMaxPrice();
        // At the maximum level payConfig is null, and itemId and price keep their earlier values.
        if (payConfig == null)
            return;

        // A coin price wins over a diamond price when both are set.
        if (payConfig.priceInCoin > 0)
        {
            itemId = ItemID.COINS;
            price = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemId = ItemID.DIAMONDS;
            price = payConfig.priceInDiamond;
        }
        else
        {
            // A step that costs only money: the price label shows yuan and the upgrade asks for the payment.
            itemId = ItemID.AVATORINVALID;
            price = (int)payConfig.priceInMoney;
        }

    }
    private void InitModel()
    {
        Destroy(nowModel);
        Destroy(nextModel);
        nowModel = DriverModelManager.ShareDriverModelManager().GetDriverUIModel(driverId);
        nextModel = DriverModelManager.ShareDriverModelManager().GetDriverUIModel(driverId);
        // Both copies come from the same id, so they are null or non-null together.
        if (nowModel)
        {
            nowModel.transform.parent = nowPetPosition;
            nowModel.transform.localPosition = Vector3.zero;
            nowModel.transform.localRotation = Quaternion.identity;
            nowModel.transform.localScale = new Vector3(1f, 1f, 1f);

            nextModel.transform.parent = nextPetPosition;
            nextModel.transform.localPosition = Vector3.zero;
            nextModel.transform.localRotation = Quaternion.identity;
            nextModel.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    private void InitUI()
    {
        InitNormalUI();
        InitLevelMaxUI();
    }

   

    /// <summary>
    /// 普通状态UI
    /// 已购买   分数  技能  升级
    /// </summary>
    private void InitNormalUI()
    {
        for (int i = 0; i < nowQuality.Length; i++)
        {
            // For example, at level 2 of 5, indices 0 and 1 are filled in both rows. Index 2 is
            // empty now but filled in the next-level row, and the rest are empty.
            if (i < da.m_level)
            {
                nowQuality[i].spriteName = "sj_shixing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else if (i < da.m_level+1 && i <= da.m_maxLevel)
            {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else
            {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_kongxing";
            }
        }
        
        // Sprite index is level - 1; the level getter keeps it at 0 or above.
        petNameSpriteNow.spriteName = petSpriteName[da.m_level - 1];

        crurSkillInfo.text = LTUIInterface.instance.GetSkillName(da.m_skillId) + "\n冷却时间"+LTUIInterface.instance.mInf.GetSkillCDTime(da.m_skillId,da.m_level);
        nameLabel1.text = nameLabel2.text = driverItem.name;
        // Coins and diamonds show their icon and a plain number. Any other currency hides the icon
        // and shows the price in yuan.
        if (itemId == ItemID.COINS || itemId == ItemID.DIAMONDS)
        {
            costItemSprite.gameObject.SetActive(true);
            costItemSprite.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
            priceLabel.text = "" + price;
        }
        else
        {
            costItemSprite.gameObject.SetActive(false);
            priceLabel.text = price + "元";
        }

    }
    /// <summary>
    /// 是否满级
    /// </summary>
    private void InitLevelMaxUI()
    {
        // At the maximum level the next-level block is hidden and the max-level marker is shown.
        if (da.m_level >= da.m_maxLevel)
        {
            nextLevelObject.SetActive(false);
            maxLevelSprite.SetActive(true);
        }
        else
        {
            // Index m_level is the sprite for the next level.
            petNameSpriteNext.spriteName = petSpriteName[da.m_level];
            //升级后等级的技能信息
            nextLevelObject.SetActive(true);
            maxLevelSprite.SetActive(false);
            nextSkillInfo.text = LTUIInterface.instance.GetSkillName(da.m_skillId) + "\n冷却时间" + LTUIInterface.instance.mInf.GetSkillCDTime(da.m_skillId, da.m_level + 1);
        }
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
    public void OnUpgradeToMaxClick()
    {
        UpgradeToMax();
    }

    /// <summary>
    /// Fragments are tried first, then coins or diamonds, then payment. LevelUp by 4 relies on the
    /// level setter: for example, level 3 + 4 = 7 is above a maximum of 5, so the level becomes 5.
    /// </summary>
    private void UpgradeToMax(bool force = false)
    {
        if (maxLevelPayConfig.buyInFragmentId != 0 && ItemManager.instance.UseItem(maxLevelPayConfig.buyInFragmentId, maxLevelPayConfig.priceInFragment))
        {
            dManager.LevelUp(driverId, 4);
            return;
        }
        // The pay intent is logged before coins, diamonds or payment are tried.
        LogSender.SaveIntentPayInfo(PayReason.Quit, driverId, da.m_level, 1, PayPos.UpgradeRide);
        ItemID id = ItemID.AVATORINVALID;
        int price = 0;
        if (maxLevelPayConfig.priceInCoin > 0)
        {
            id = ItemID.COINS;
            price = maxLevelPayConfig.priceInCoin;
        }
        else if (maxLevelPayConfig.priceInDiamond > 0)
        {
            id = ItemID.DIAMONDS;
            price = maxLevelPayConfig.priceInDiamond;
        }
        // id stays AVATORINVALID when the config has neither a coin nor a diamond price.
        if (id > 0 || force)
        {
            // force: the money payment for the whole upgrade went through, so no coins or diamonds are spent.
            if(force || ItemManager.instance.UseItem(id,price))
            {
                //支付成功
                dManager.LevelUp(driverId,4);
                return;
            }
        }
        //余额不足
        if (maxLevelPayConfig.priceInMoney > 0)
        {
            PaymentManager.instance.StartOneUpgrade((int)(-1), driverId, new CallBack_Void_BII(MaxLevelPayResult));
        }
        else
        {
            PaymentManager.instance.StartBuyItem((int)(-1), (int)id, maxLevelPayConfig.priceInLess, new CallBack_Void_BII(MaxLevelPayMoneyResult));
        }
    }

    private void MaxLevelPayResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            UpgradeToMax(true);
        }
    }

    // The lacking coins or diamonds were bought: the upgrade to the top level is tried again and spends them.
    private void MaxLevelPayMoneyResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            UpgradeToMax();
        }
    }

    public void OnUpgradeClick()
    {
        OnUpgrade();
    }

    private void OnUpgrade(bool force = false)
    {

        // Fragments are spent first when the config names a fragment item and the player has
        // enough of it.
        if (payConfig.buyInFragmentId != 0 && ItemManager.instance.UseItem(payConfig.buyInFragmentId, payConfig.priceInFragment))
        {
            //支付成功
            dManager.LevelUp(driverId);
            return;
        }
        LogSender.SaveIntentPayInfo(PayReason.Quit, driverId, da.m_level, 1, PayPos.UpgradeRide);
        // Coins or diamonds are spent only when the step has one of those prices.
        if (itemId > 0 || force)
        {
            if (itemId == 0 && force || ItemManager.instance.UseItem(itemId, price))
            {
                //支付成功
                dManager.LevelUp(driverId);
                return;
            }
        }
        //余额不足
        if (payConfig.priceInMoney > 0)
        {
            // A step with a money price starts a payment for the next level of this driver.
            PaymentManager.instance.StartUpgrade((int)(-1), da.m_level + 1, driverId);
        }
        else
        {
            // Buys the missing coins or diamonds, then PayMoneyResult retries the upgrade.
            PaymentManager.instance.StartBuyItem((int)(-1), (int)itemId, payConfig.priceInLess, new CallBack_Void_BII(PayMoneyResult));
        }
    }

    private void PayMoneyResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            OnUpgrade();
        }
    }
}
