/*
 * Offers the next VIP level: the button starts a payment for it, and the result callback raises
 * the VIP level, refreshes a card and reports the new level.
 */
using UnityEngine;

public class CardVipPurchasePanel : MonoBehaviour {
	public const string Name = "CardVipPurchasePanel";
	public static CardVipPurchasePanel instance;
	public UILabel LabelBtnText;
	
	public void Awake()
	{
		instance = this;
	}

	public void OnEnable()
	{
		// Each time the panel is enabled, the button reads buy or OK, depending on
		// GameSrvCtl.is3Special.
		LabelBtnText.text = GameSrvCtl.is3Special()?"购  买":"好  的";
	}
	
	public void OnBuyResult(bool result, int param1, int param2){
		
		if(result){
			VipManager.instance.levelUp();
			
			UIManager.instance.HidePanel(Name,false);
			TurnCard.instance.ArrCardItemObj[5].GetComponent<TurnCardItem>().ChangeVip();
			UIManager.instance.showAlertTip("恭喜你已经升级为：" + VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel()).levelName + "!");
		}else{
			UIManager.instance.showAlertTip("购买VIP失败！");
		}
	}
	
	public void OnClickCloseButton()
	{
		UIManager.instance.HidePanel(Name,false);
	}
	
	public void OnClickPurchaseVIPButton()
	{
		// Both the logged intent and the purchase name the level after the current one, e.g. 2
		// when at 1. OnBuyResult receives the outcome.
		LogSender.SaveIntentPayInfo(PayReason.Buy, 803, VipManager.instance.getVipLevel() + 1, -1, PayPos.VIP, "");
		PaymentManager.instance.StartBuyItem(-1, 803, VipManager.instance.getVipLevel() + 1, OnBuyResult);
	}
}
