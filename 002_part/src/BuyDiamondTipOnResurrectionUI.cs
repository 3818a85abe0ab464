/*
 * Offers a diamond purchase during resurrection. type picks both which panel name is hidden on
 * close and which diamond pack (20, 70 or 180) is requested.
 */
using UnityEngine;

public class BuyDiamondTipOnResurrectionUI : MonoBehaviour {

    public UILabel info;

    public int type = 1;


    public void OnClose()
    {
        if (type == 1)
        {
            UIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel");
        }
        else
        {
            UIManager.instance.HidePanel("BuyDiamondTipOnResurrection12Panel");
        }
        // Closing turns down resurrection by passing false, after the panel is hidden.
        LTUIInterface.instance.PayPlayerResurrection(false);

    }
    public void OnBuy()
    {
        LogSender.SaveIntentPayInfo(PayReason.reason_shop_propTotal, 1, -1, -1, PayPos.func_resurrectPanel, "");
      

        // A type outside 0 to 2 logs the intent but starts no purchase.
        if (type == 0)
        {
            PaymentManager.instance.StartBuyItem(31, ItemID.Currency_Diamond, 20);
        }
        else if (type == 1)
        {
            PaymentManager.instance.StartBuyItem(32, ItemID.Currency_Diamond, 70);
        }
        else if (type == 2)
        {
            PaymentManager.instance.StartBuyItem(33, ItemID.Currency_Diamond, 180);
        }

    }

}
