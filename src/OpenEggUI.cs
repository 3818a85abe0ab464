using UnityEngine;

public enum OpenEggFrom
{
    MAIN,          // a pet's egg
    Role,          // unlocks a role
    UpgradeRole,   // raises a role's level
}

// The egg: it holds an item and opens for that item's fragments, giving the item. A pet's egg
// leaves the exchange mark, so the pet screen tells of the exchange.
public class OpenEggUI : MonoBehaviour
{
    public const string Name = "OpenEggPanel";
    public UILabel itemName;
    public UILabel fragments;   // "owned/needed"

    private static OpenEggFrom from;
    private static int itemId;
    private static int fragmentId;
    private static int fragmentNum;
    private static bool exchangeMark;

    // a pet's egg (31-35 or 0-4): its fragments are the pet's price
    public static void Show(int petId, int depth, bool showLogo)
    {
        PetManager pm = PetManager.SharedPetManager();
        PayConfigItem pay = PayConfigManager.getPayConfig(pm.GetPetAttribute(petId).m_Config.payConfigId);
        Show(OpenEggFrom.MAIN, pm.GetPetItem(petId).itemId, pay.buyInFragmentId, pay.priceInFragment, depth);
    }

    // the egg of the first pet not owned yet (else the last pet)
    public static void Show(OpenEggFrom eggFrom, int depth)
    {
        int petId = 0;
        while (petId < 4 && PetManager.SharedPetManager().GetPetItem(petId).Count > 0) petId++;
        Show(petId, depth, true);
    }

    public static void Show(OpenEggFrom eggFrom, int id, int fragId, int fragNum, int depth)
    {
        from = eggFrom;
        itemId = id;
        fragmentId = fragId;
        fragmentNum = fragNum;
        UIManager.instance.ShowPanel(Name, depth);
    }

    public static bool isExchangeMarkExist()
    {
        return exchangeMark;
    }

    public static void clearExchangeMark()
    {
        exchangeMark = false;
    }

    void OnEnable()
    {
        itemName.text = ItemManager.instance.GetItem(itemId).name;
        fragments.text = ItemManager.instance.GetItem(fragmentId).Count + "/" + fragmentNum;
    }

    public void OnClickOpen()
    {
        if (!ItemManager.instance.UseItem(fragmentId, fragmentNum))
        {
            UIManager.instance.showAlertTip("碎片不足");
            return;
        }
        UIManager.instance.HidePanel(Name, false);
        if (from == OpenEggFrom.Role)
        {
            LTUIInterface.instance.UnlockRole(itemId);
        }
        else if (from == OpenEggFrom.UpgradeRole)
        {
            LTUIInterface.instance.UpgradeRole(itemId);
        }
        else
        {
            exchangeMark = true;
            PetManager.SharedPetManager().AddItem(itemId, 1);
            if (!PetRewardManager.SharedPetRewardManager().OpenEgg(itemId, Hatched))
            {
                UIManager.instance.ShowPanel(LoadingAllPetAssetUI.Name, 500);
            }
        }
    }

    void Hatched()
    {
        UIManager.instance.HidePanel(LoadingAllPetAssetUI.Name, false);
        if (PetChooseUI.instance != null && PetChooseUI.instance.gameObject.activeSelf)
        {
            PetChooseUI.instance.RefreshPet();
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
