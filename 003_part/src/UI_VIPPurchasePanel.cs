/*
 * Confirmation panel for buying the next VIP level. A caller sets vipName, iconName and
 * nameSpriteName and then calls Flush to fill the widgets. The buy button logs the purchase intent
 * and starts a purchase of item 803 at the current level plus one. OnBuyResult is the payment
 * callback: it raises the level, hides this panel and, if the show panel is open, redraws it at
 * the new level.
 */
using UnityEngine;

public class UI_VIPPurchasePanel : MonoBehaviour
{

    public const string Name = "VIPPurchasePanel";

    public string vipName;
    public string iconName;
    public string nameSpriteName;

	public UISprite title;
	public UILabel message;
	public UILabel LabelBtnText;
    public UISprite levelIcon;
    private static UI_VIPPurchasePanel _instance;

    public void Flush()
    {
        title.spriteName = nameSpriteName;
        message.text = "现在升级为" + vipName+ "即可领取专属大礼";
        LabelBtnText.text = "购  买";
        levelIcon.spriteName = iconName;
    }

    public void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            VipManager.instance.levelUp();
            UIManager.instance.HidePanel(Name);
            GameObject showPanel = UIManager.instance.GetPanel(UI_VIPShowPanel.Name);
            if (null != showPanel && showPanel.activeSelf)
            {
                // The button tween is turned back on, and the delayed daily-reward claim in the
                // show panel's Flush runs only when is3Special is false.
                UI_VIPShowPanel.instance.isShowButtonEffect = true;
                UI_VIPShowPanel.instance.showTweenNow = !UI_VIPShowPanel.instance.is3Special();
                UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel());
            }
            UIManager.instance.showAlertTip("恭喜你已经升级为：" + VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel()).levelName + "!");
        }
        else
        {
            UIManager.instance.showAlertTip("购买VIP失败！");
        }
    }

    public void OnClickCloseButton()
    {
        UIManager.instance.HidePanel(Name);
    }

    public void OnClickPurchaseVIPButton()
    {
        // The target level is the owned level plus one; for example, owning level 2 buys level 3.
        LogSender.SaveIntentPayInfo(PayReason.PayReason_Unlock, 803, VipManager.instance.getVipLevel() + 1, -1, PayPos.Click_Pos_VIPUnlock, "");
        PaymentManager.instance.StartBuyItem(-1, 803, VipManager.instance.getVipLevel()+1, OnBuyResult);
    }

    private void OnClose()
    {
        OnClickCloseButton();
    }
    void Awake()
    {
        // instance is set only here, so it stays null until this panel object has been awakened
        // once.
        _instance = this;
    }
    public static UI_VIPPurchasePanel instance
    {
        get
        {
            return _instance;
        }
    }
}
