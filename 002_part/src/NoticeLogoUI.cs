/*
 * Modal notice that shows either plain text or text with an item icon, with an OK or a Buy button,
 * and reports the outcome to the caller's callback. The static Show methods open the panel through
 * UIManager and then fill it through the instance set in Awake, and OnConfirm, Close and OnClose
 * hide it again.
 */
using UnityEngine;

public class NoticeLogoUI : MonoBehaviour {

	/** 面板名字，用来在界面管理器注册和加载 */
	private const string Name = "NoticeLogoUI";

	private static NoticeLogoUI instance;

	/** 纯文本时的显示控件 */
	public UILabel LabelTextOnly;

	/** 包含图标的显示控件 */
	public GameObject AreaTextLogo;

	/** 确定按钮 */
	public GameObject SpriteTxtOK;

	/** 购买按钮 */
	public GameObject SpriteTxtBuy;

	/** 统一道具图片 */
	public UISprite spLogo;

	/** 带图标时的消息文本 */
	public UILabel labMessage;

	/** 跳转回调 */
	private CallBack_Void_B callback;

	/** 道具id，根据id设置面板图标 */
	private int itemId;

	private bool callbackCalled = false;

	/** 指定显示的内容包含道具图标，或者仅仅是文本消息提示 */
	public static void Show(string message, int itemId, CallBack_Void_B callback, int depth = 0, bool bTxtOK = true) {
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(message, itemId, callback, bTxtOK);
	}

	/** 指定显示的内容仅仅是文本消息提示 */
	public static void showTextOnly(string message, CallBack_Void_B callback, int depth = 0, bool bTxtOK = true) {
		UIManager.instance.ShowPanel(Name, depth);
		// An itemId of -1 selects the text-only layout in ShowPage.
		instance.ShowPage(message, -1, callback, bTxtOK);
	}

	void ShowPage(string message, int itemId, CallBack_Void_B callback, bool bShowOK = true) {
		this.callback = callback;
		this.itemId = itemId;
		// Reset on each show so the reused panel can still report a result to the new callback.
		callbackCalled = false;
		// bShowOK false swaps the OK button for the Buy button.
		SpriteTxtBuy.gameObject.SetActive(!bShowOK);
		SpriteTxtOK.gameObject.SetActive(bShowOK);
		if(-1 == itemId) {
			LabelTextOnly.text = message;
			LabelTextOnly.gameObject.SetActive(true);
			AreaTextLogo.gameObject.SetActive(false);
		} else {
			LabelTextOnly.gameObject.SetActive(false);
			AreaTextLogo.gameObject.SetActive(true);
			labMessage.text = message;

			Item item = ItemManager.instance.GetItem(itemId);
			spLogo.spriteName = item.spriteName;

			spLogo.MakePixelPerfect();
			// After MakePixelPerfect, scales the icon so it is drawn 157 units tall; a 314-pixel
			// sprite gets a scale of 0.5.
			spLogo.transform.localScale = Vector3.one * 157 / spLogo.height;
		}
	}

	void Awake() {
		instance = this;
	}

	public void OnConfirm() {
		callbackCalled = true;
		if (null != callback) {
			callback(true);
		}
		OnClose ();
	}
	
	public void Close() {
		callbackCalled = true;
		if (null != callback) {
			callback(false);
		}
		OnClose ();
	}
	
	/// <summary>
	/// callbackCalled makes sure the callback is called only once. Closing directly from elsewhere reports
	/// false here, while the confirm and close buttons have already reported their own result.
	/// </summary>
	public void OnClose() {
		if (!callbackCalled)
		{
			if (null != callback) {
				callback(false);
			}
		}
		UIManager.instance.HidePanel(Name);
	}
}
