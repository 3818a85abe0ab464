/*
 * Panel for buying stamina points and permanent stamina. On enable it shows each offer's price
 * from its pay config and starts a loop that refreshes the current/max stamina label every second.
 * Each purchase goes through a deal method. Given a coin or diamond price, that method spends the
 * item directly. Otherwise it starts an outside purchase whose result callback calls the deal
 * method again with force set, and that second call grants the reward. The static instance is set
 * in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ModelLeveBuyPhysicalPanel : MonoBehaviour
{

    //============== 消耗修改开始 =======================//

    public const string Name = "ModelLeveBuyPhysicalPanel";
    public UILabel label;
    public UILabel Coin_Buy_Physical_Price_Label;
    public UILabel Coin_Buy_Physical_Number_Label;

    public UILabel Diamond_Buy_Physical_Label;
    public UISprite spBuyPhysicalPrice;
    public UISprite spBuyEndless;

    private static UI_ModelLeveBuyPhysicalPanel _instance;
    void OnEnable()
    {
        // Both offers use SetPriceInfo. The first price field above zero wins, so a coin price
        // hides any diamond price.
        SetPriceInfo(ModelLevelConfig.getInstance().physicPayConfigId, spBuyPhysicalPrice, Coin_Buy_Physical_Price_Label);
        SetPriceInfo(ModelLevelConfig.getInstance().endLessPayConfigId, spBuyEndless, Diamond_Buy_Physical_Label);
        Coin_Buy_Physical_Number_Label.text = ModelLevelConfig.getInstance().physicAdd + "点";
        StartCoroutine(showPoint());
    }

    /// <summary>
    /// Shows the currency logo and amount for a coin or diamond price. Otherwise it hides the logo
    /// and writes priceInMoney with a yuan suffix. A null sprite or label argument is skipped, so a
    /// caller may pass only one of them.
    /// </summary>
    private void SetPriceInfo(int payConfigId, UISprite spLogo, UILabel labPrice)
    {
        PayConfigItem payConfig = PayConfigManager.getPayConfig(payConfigId);
        if (payConfig.priceInCoin > 0)
        {
            if (spLogo != null)
            {
                spLogo.gameObject.SetActive(true);
                spLogo.spriteName = ItemManager.instance.GetItem(ItemID.COIN).spriteName;
            }
            if (labPrice != null)
            {
                labPrice.text = payConfig.priceInCoin.ToString();
            }
        }
        else if (payConfig.priceInDiamond > 0)
        {
            if (spLogo != null)
            {
                spLogo.gameObject.SetActive(true);
                spLogo.spriteName = ItemManager.instance.GetItem(ItemID.DIAMOND).spriteName;
            }
            if (labPrice != null)
            {
                labPrice.text = payConfig.priceInDiamond.ToString();
            }
        }
        else
        {
            if (spLogo != null)
            {
                spLogo.gameObject.SetActive(false);
            }
            if (labPrice != null)
            {
                labPrice.text = payConfig.priceInMoney + " 元";
            }
        }
    }



    private void OnClose()
    {
        OnClickCloseButton();
    }

    public void OnClickCloseButton()
    {
        UIManager.instance.HidePanel(Name, false);
        // This ends the showPoint loop, which never exits on its own.
        StopAllCoroutines();
    }

    IEnumerator showPoint()
    {
        while (true)
        {
            // Polling keeps the label in step with any change to the stamina count while the panel
            // is open.
            label.text = ModelLevelManager.instance.getPhysicalNumber() + "/" + ModelLevelManager.instance.getMaxPhysicalNumber();
            yield return new WaitForSeconds(1f);
        }
    }

    //============== 购买体力 开始 =======================//

    public void clickBuyPhysical()
    {
        // The purchase is refused only when current stamina equals the max.
        if (ModelLevelManager.instance.getMaxPhysicalNumber() == ModelLevelManager.instance.getPhysicalNumber())
        {
            UIManager.instance.showAlertTip("体力已满，无需购买体力！");
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.PAYREASON_NONE, (int)PayPoint.PAYPOINT_BEST_PHYSICAL, 10, -1, PayPos.PayPos_64, "");
            buyPhysical();
        }
        

    }

    public void buyPhysical()
    {
        this.dealBuyPhysical(false);
    }

    /// <summary>
    /// force is true only when a result callback reports success. Example: with priceInCoin 50,
    /// UseItem(COIN, 50) is tried. On success, physicAdd stamina is added and the SDK is told of a
    /// 50-coin spend. On failure, with no money price, the BuyPermanentPhysical flow starts with
    /// itemId COIN. With no coin or diamond price and force false, the item step is skipped.
    /// </summary>
    private void dealBuyPhysical(bool force = false)
    {
        ItemID itemId = ItemID.NONE;
        int count = 0;
        string msg = "";
        PayConfigItem payConfig = PayConfigManager.getPayConfig(ModelLevelConfig.getInstance().physicPayConfigId);
        if (payConfig.priceInCoin > 0)
        {
            itemId = ItemID.COIN;
            count = payConfig.priceInCoin;
            msg = "消耗" + payConfig.priceInCoin + "金币，体力增加" + ModelLevelConfig.getInstance().physicAdd + "点！";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemId = ItemID.DIAMOND;
            count = payConfig.priceInDiamond;
            msg = "消耗" + payConfig.priceInDiamond + "钻石，体力增加" + ModelLevelConfig.getInstance().physicAdd + "点！";
        }
        else
        {
            msg = "体力值增加" + ModelLevelConfig.getInstance().physicAdd + "点";
        }
        // An itemId above NONE means a coin or diamond price was found.
        if (itemId > ItemID.NONE || force)
        {
            // With force set and no item price, nothing is spent. With force set and a coin or
            // diamond price, UseItem still charges the item.
            if ((itemId == ItemID.NONE && force) || ItemManager.instance.UseItem(itemId, count))
            {
                ModelLevelManager.instance.buyPhysical(ModelLevelConfig.getInstance().physicAdd);
                UIManager.instance.showAlertTip(msg);
                if (payConfig.priceInCoin > 0)
                {
                    SDKManager.instance.sdkInstance.buy("体力值", ModelLevelConfig.getInstance().physicAdd, "coin", payConfig.priceInCoin);
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    SDKManager.instance.sdkInstance.buy("体力值", ModelLevelConfig.getInstance().physicAdd, "diamond", payConfig.priceInDiamond);
                }
                // Returning here keeps a granted purchase from also starting the purchase below.
                return;
            }
        }
        // Reached when nothing was granted: either there was no item price or UseItem returned
        // false.
        if (payConfig.priceInMoney > 0f)
        {
            PaymentManager.instance.StartBuyItem(-1, (int)PayPoint.PAYPOINT_BEST_PHYSICAL, ModelLevelConfig.getInstance().physicAdd, buyPhysicalMoneyResult);
        }
        else
        {
            // Ordinary stamina also goes through BuyPermanentPhysical, with buyPhysicalResult as
            // the callback, so the callback decides which reward is granted.
            ModelLevelUIController.ModelLevelImpl.BuyPermanentPhysical(itemId, payConfig.priceInLess, buyPhysicalResult);
        }
    }

    /// <summary>
    /// On success this re-enters dealBuyPhysical with force, which grants physicAdd stamina.
    /// </summary>
    public void buyPhysicalResult(bool result)
    {
        if (result)
        {
            dealBuyPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    /// <summary>
    /// Money-purchase callback. param1 and param2 are not read.
    /// </summary>
    public void buyPhysicalMoneyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealBuyPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    //============== 购买体力 结束 =======================//


    //============== 购买无限体力 开始 =======================//

    public void clickBuyPermanentPhysical()
    {
        LogSender.SaveIntentPayInfo(PayReason.PAYREASON_NONE, (int)PayPoint.PAYPOINT_BEST_PHYSICAL, -1, -1, PayPos.PayPos_64, "");
        dealBuyPermanentPhysical(false);
    }

    /// <summary>
    /// Same flow as dealBuyPhysical, priced by endLessPayConfigId. No message is built, because the
    /// success tip is fixed text.
    /// </summary>
    private void dealBuyPermanentPhysical(bool force = false)
    {
        ItemID itemId = ItemID.NONE;
        int count = 0;
        PayConfigItem payConfig = PayConfigManager.getPayConfig(ModelLevelConfig.getInstance().endLessPayConfigId);
        if (payConfig.priceInCoin > 0)
        {
            itemId = ItemID.COIN;
            count = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemId = ItemID.DIAMOND;
            count = payConfig.priceInDiamond;
        }
        if (itemId > ItemID.NONE || force)
        {
            if ((itemId == ItemID.NONE && force) || ItemManager.instance.UseItem(itemId, count))
            {
                ModelLevelManager.instance.buyPermanent();
                // Unlike the stamina purchase, a permanent purchase also closes the panel.
                UIManager.instance.HidePanel(Name, false);
                UIManager.instance.showAlertTip("恭喜！已经购买了永久体力！");
                StopCoroutine("showPoint");
                if (payConfig.priceInCoin > 0)
                {
                    SDKManager.instance.sdkInstance.buy("无限体力值", 1, "coin", payConfig.priceInCoin);
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    SDKManager.instance.sdkInstance.buy("无限体力值", 1, "diamond", payConfig.priceInDiamond);
                }
                return;
            }
        }
        if (payConfig.priceInMoney > 0f)
        {
            // The amount passed here is 1000, where the stamina purchase passes physicAdd.
            PaymentManager.instance.StartBuyItem(-1, (int)PayPoint.PAYPOINT_BEST_PHYSICAL, 1000, buyPermanentPhysicalMoneyResult);
        }
        else
        {
            ModelLevelUIController.ModelLevelImpl.BuyPermanentPhysical(itemId, payConfig.priceInLess, buyPermanentPhysicalResult);
        }
    }

    public void buyPermanentPhysicalResult(bool result)
    {
        if (result)
        {
            dealBuyPermanentPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    public void buyPermanentPhysicalMoneyResult(bool result, int param1, int parma2)
    {
        if (result)
        {
            dealBuyPermanentPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    //============== 购买无限体力 结束 =======================//
    //============== 消耗修改完毕 =======================//

    void Awake()
    {
        // Awake runs when the object is first activated, so instance stays null until then.
        _instance = this;
    }
    public static UI_ModelLeveBuyPhysicalPanel instance
    {
        get
        {
            return _instance;
        }
    }
}
