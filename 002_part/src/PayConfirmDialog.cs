/*
 * Modal prompt offering to buy a missing currency. Show raises the panel 500 above the current top
 * depth and fills it through the static instance. Confirm calls the listener's OnConfirm, and
 * dismissing calls its OnCancel.
 */
using UnityEngine;
using LitJson;

public class PayConfirmDialog : MonoBehaviour
{
    private const string Name = "PayConfirmDialog";
    public static void Show(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        UIManager.instance.ShowPanel(Name, LTUIInterface.instance.GetTopDepth() + 500);
        // Relies on the panel's Awake having set instance during ShowPanel; the static field holds
        // the most recently awakened dialog.
        instance.ShowPage(itemId, nums, callback);
    }

    private OnConfirmPaymentListener callback;

    private static PayConfirmDialog instance;
    private ItemID itemId;
    private int nums;
    public UISprite spLogo;
    public UILabel labMessage;

    void Awake()
    {
        instance = this;
    }

    private void ShowPage(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        this.itemId = itemId;
        this.nums = nums;
        this.callback = callback;
        Refresh();
    }

    private void Refresh()
    {
        spLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
        // Diamond gets its own wording, and every other item id falls to the coin message.
        if (itemId == ItemID.Diamond)
        {
            labMessage.text = "钻石不足，是否立即购买?";
        }
        else
        {
            labMessage.text = "金币不足，是否立即购买?";
        }
    }

    public void OnConfirm()
    {
        ClosePage(true);
        if (callback != null)
        {
            callback.OnConfirm();
        }
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    private void ClosePage(bool result)
    {
        UIManager.instance.HidePanel(Name, false);
        if (!result && callback != null)
        {
            callback.OnCancel();
        }
    }
}
