/*
 * Picks a confirmation price tier for the nearest charge item and opens PayConfirmDialog. It
 * confirms at once through the listener when requestCode is 100 or when no coin or diamond item
 * applies.
 */
using UnityEngine;

public class OnPaymentCallBackImpl : OnPaymentCallBack {
	private OnConfirmPaymentListener mListener;

	public static bool BuyType;
	public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null) {
		mListener = listener;
		ChargeItemContent mChargeItemContent = PaymentManager.instance.getNearChargeItemContent ();
		ChargeItem mChargeItem = PaymentManager.instance.getNearChargeItem ();
		int price = 0;
		ItemID itemId = ItemID.None;
		if (null != mChargeItemContent && null != mChargeItem && requestCode != 100) {
			if (mChargeItem.itemId == 2) {
				itemId = ItemID.Coin;
				// Tiers act as upper bounds: 25000 coins falls in the 30000 tier, and 120 diamonds
				// in the 180 tier.
				if (!(mChargeItemContent.nums > 10000)) {
					price = 10000;
				} else if (!(mChargeItemContent.nums > 30000)) {
					price = 30000;
				} else {
					price = 60000;
				}
			} else if (mChargeItem.itemId == 1) {
				itemId = ItemID.Diamond;
				if (!(mChargeItemContent.nums > 70)) {
					price = 70;
				} else if (!(mChargeItemContent.nums > 180)) {
					price = 180;
				} else{
					price = 600;
				}
			} else{
				listener.OnConfirm();
				return;
			}
		} else {
			listener.OnConfirm();
			return;
		}
		PayConfirmDialog.Show(itemId, price, listener);
	}
}
