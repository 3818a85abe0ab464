// Stand-in for the publisher's payment (billing) SDK: asks the game to confirm each purchase, then answers unpaid.
using System;

public delegate void OnPayEvent(bool isReq);
public interface OnConfirmPaymentListener { void OnConfirm(); void OnCancel(); }
public interface OnPaymentCallBack { void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null); }
public class ChargeItem { public int itemId; }
public class ChargeItemContent { public int nums; }
public enum PayPoint { PAYPOINT_BEST_PHYSICAL }

public class PaymentManager
{
    public static readonly PaymentManager instance = new PaymentManager();
    // Tests only (the game never sets it): a confirmed purchase is then paid (result 1).
    public static bool payForTests;
    public static event OnPayEvent OnPayEvent;
    public event Action<int, int, int, bool> onPayResult;
    public readonly PaymentSdk paymentSdk = new PaymentSdk();
    OnPaymentCallBack callBack;
    ChargeItem nearItem;
    ChargeItemContent nearContent;

    public void RegisterCallBack(OnPaymentCallBack cb) { SdkLog.Log("PaymentManager.RegisterCallBack " + cb); callBack = cb; }
    public ChargeItem getNearChargeItem() { SdkLog.Log("PaymentManager.getNearChargeItem -> item=" + (ItemID?)nearItem?.itemId); return nearItem; }
    public ChargeItemContent getNearChargeItemContent() { SdkLog.Log("PaymentManager.getNearChargeItemContent -> nums=" + nearContent?.nums); return nearContent; }
    public void StartBuyItem(int req, ItemID item, int num, CallBack_Void_BII cb = null) { StartBuyItem(req, (int)item, num, cb); }
    public void StartBuyItem(int req, int item, int num, CallBack_Void_BII cb = null) { Request("StartBuyItem req=" + req + " item=" + (ItemID)item + " num=" + num, req, item, num, cb, true); }
    public void StartPayByTag(int req, string tag, int num, CallBack_Void_BII cb) { Request("StartPayByTag req=" + req + " tag=" + tag + " num=" + num, req, 0, num, cb); }
    public void StartUpgrade(int req, int level, int id) { Request("StartUpgrade req=" + req + " item=" + (ItemID)id + " level=" + level, req, id, 1, null); }
    public void StartOneUpgrade(int req, int id, CallBack_Void_BII cb = null) { Request("StartOneUpgrade req=" + req + " item=" + (ItemID)id, req, id, 1, cb); }

    void Request(string call, int req, int item, int num, CallBack_Void_BII cb, bool goods = false)
    {
        SdkLog.Log("PaymentManager." + call);
        nearItem = new ChargeItem { itemId = item };
        nearContent = new ChargeItemContent { nums = num };
        OnPayEvent?.Invoke(true);
        Answer answer = new Answer { pm = this, req = req, item = item, num = num, cb = cb, goods = goods };
        if (callBack == null) answer.OnConfirm();
        else callBack.ShowConfirm(req, item, answer, null);
    }

    void Finish(Answer a, bool paid)
    {
        SdkLog.Log("PaymentManager answer req=" + a.req + " item=" + (ItemID)a.item + " num=" + a.num + (paid ? " paid" : " unpaid"));
        // A paid StartBuyItem credits the goods bought before the game hears of it (the game spends them next).
        // For VIP (803) num is the tier asked for: the tier item is held once (VipManager counts a tier while
        // it is held, expiry uses it up, levelUp raises the tier).
        if (paid && a.goods) ItemManager.instance.AddItem(a.item, a.item != (int)ItemID.VipLevelLib1 ? a.num : 1 - ItemManager.instance.GetItem(a.item).Count);
        a.cb?.Invoke(paid, a.item, a.num);
        onPayResult?.Invoke(a.req, paid ? 1 : 0, a.item, paid && a.goods);
        OnPayEvent?.Invoke(false);
    }

    // The listener handed to the game's confirm dialog; it answers once.
    class Answer : OnConfirmPaymentListener
    {
        public PaymentManager pm;
        public int req, item, num;
        public CallBack_Void_BII cb;
        public bool goods;
        bool done;
        public void OnConfirm() { End(payForTests); }
        public void OnCancel() { End(false); }
        void End(bool paid) { if (done) return; done = true; pm.Finish(this, paid); }
    }
}

public class PaymentSdk
{
    public bool isHaveInternet { get { return SdkLog.Log("PaymentManager.paymentSdk.isHaveInternet", true); } }
    public string getHelp() { return SdkLog.Log("PaymentManager.paymentSdk.getHelp", ""); }
    public bool isMusic() { return SdkLog.Log("PaymentManager.paymentSdk.isMusic", true); }
    public bool haveMoreGame() { return SdkLog.Log("PaymentManager.paymentSdk.haveMoreGame", true); }
    public void startMoreGame() { SdkLog.Log("PaymentManager.paymentSdk.startMoreGame"); }
}
