/*
 * Shows a popup that offers diamonds, or items bought with diamonds, when the player runs short.
 * Show opens the panel and stores the optional listener. ShowPage then pauses a running game, and
 * Refresh sets the prompt and the diamond count nums for the chosen type. Confirming forwards to
 * the listener when one is set; otherwise it logs the pay intent, buys nums diamonds under
 * requestCode and closes on success. Closing with a listener calls its OnCancel; without one, it
 * resumes the game only if this popup paused it.
 */
using UnityEngine;

public class BuyDiamondUI : MonoBehaviour {

    private const string Name = "BuyDiamondAlertView";

    public static BuyDiamondUI instance;

    public BuyDiamondType type = BuyDiamondType.Type_2_d20;

    /// <summary>
    /// Diamond amount passed to StartBuyItem. Only Refresh sets it, so a type with no case keeps
    /// the previous value.
    /// </summary>
    private int nums = 0;

    private bool pausedGame = false;
    private OnConfirmPaymentListener mListener;
    /// <summary>
    /// Purchase code handed to PaymentManager when OK is pressed with no listener set.
    /// </summary>
    public int requestCode;

    public UILabel info;

    void Awake()
    {
        instance = this;
    }

    public static void Show(int requestCode, BuyDiamondType type, OnConfirmPaymentListener listener, int depth=500)
    {
        UIManager.instance.ShowPanel(Name,depth);
        instance.mListener = listener;
        instance.ShowPage(requestCode, type);
    }

    public static void Hide()
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            UIManager.instance.HidePanel(Name);
        }
    }

    void ShowPage(int requestCode, BuyDiamondType type)
    {
        // The assignment is intended: pausedGame remembers whether this popup paused a running game, so
        // OnClose resumes only that case.
        if (pausedGame = LTUIInterface.instance.IsGameRunState())
        {
            LTUIInterface.instance.SaveGameStateAndPause();
        }
        this.requestCode = requestCode;
        this.type = type;

        Refresh();
    }

    private void Refresh()
    {
        switch (type)
        {
            case BuyDiamondType.Type_2_d20:
                info.text = "钻石不够啦！是否花2元购买20钻石？";
                nums = 20;
                break;

            case BuyDiamondType.Type_6_d70:
                info.text = "钻石不够啦！是否花6元购买70钻石？";
                nums = 70;
                break;

            case BuyDiamondType.Type_12_d180:
                info.text = "钻石不够啦！是否花12元购买180钻石？";
                nums = 180;
                break;

            case BuyDiamondType.Type_30_d600:
                info.text = "钻石不够啦！是否花30元购买600钻石？";
                nums = 600;
                break;

            case BuyDiamondType.Type_d20_shark2:
                info.text = "道具不足，20钻石2个鲨鱼冲刺，是否购买？";
                nums = 20;
                break;

            case BuyDiamondType.Type_d20_magnet4:
                info.text = "钻石不足，是否购买70钻石？（赠送吸铁石x1）";
                // For the magnet and shield types, nums is not a fixed number. It is the
                // priceInLess of the pay config looked up from that item's price.
                nums = PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.Magnet).price).priceInLess;
                break;

            case BuyDiamondType.Type_d20_shield4:
                info.text = "钻石不足，是否购买70钻石？（赠送护盾x1）";
                nums = PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.Shield).price).priceInLess;
                break;
        }
    }

    public void OnClose()
    {
        // Closing does nothing unless the popup instance exists and is active.
        if (instance != null && instance.gameObject.activeSelf)
        {
            UIManager.instance.HidePanel(Name);
            if ((object)instance.mListener != null)
            {
                instance.mListener.OnCancel();
            }
            else
            {
                if (pausedGame)
                {
                    LTUIInterface.instance.ReverseGameState();
                }
            }
        }
    }

    public void OKButtonClick()
    {
        if ((object)mListener != null)
        {
            // With a listener, the purchase is left entirely to it and nothing is logged here.
            mListener.OnConfirm();

        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.reason_shop_propTotal, 1, -1, -1, PayPos.func_buyDiamondPanel, "");
            PaymentManager.instance.StartBuyItem(requestCode, (int)ItemID.Currency_Diamond, nums, PayResult);
        }
    }

    public void PayResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            UIManager.instance.HidePanel(Name);
        }

    }

}
