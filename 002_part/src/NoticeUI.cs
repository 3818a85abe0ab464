/*
 * Text-only notice panel: Show opens it through UIManager and sets the message and callback. The
 * callback fires once per show, with true from OnConfirm and false from Close or any other
 * OnClose.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour {
	/** 面板名字，用来在界面管理器注册和加载 */
	private const string Name = "NoticeUI";
	
	public static NoticeUI instance;
	
	public UILabel labMessage;
	
	/** 跳转回调 */
	private CallBack_Void_B callback;
	
	private bool callbackCalled = false;
	
	/** 指定显示的内容为文本消息提示 */
	public static void Show(string message, CallBack_Void_B callback, int depth = 0) {
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(message, callback);
	}
	
	void Awake() {
		instance = this;
	}
	
	void ShowPage(string message, CallBack_Void_B callback) {
		// Cleared on each show so that OnClose reports false to the new callback when no button
		// was pressed.
		callbackCalled = false;

		labMessage.text = message;
		this.callback = callback;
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
