/*
 * Skill notice that shows a message and the icon of the item linked to a skill. ShowPage pauses a
 * running game, and OnClose passes the callback whether the confirm button was used.
 */
using UnityEngine;

public class NoticeSkillUI : MonoBehaviour {

	/** 面板名字，用来在界面管理器注册和加载 */
	private const string Name = "NoticeSkillUI";

	public static NoticeSkillUI instance;

	public UILabel labMessage;
	
	/** 统一道具图片 */
	public UISprite spLogo;

	/** 跳转回调 */
	private CallBack_Void_B callback;
	
	/** 技能id，根据id设置面板图标 */
	private int skillId;

	/** 返回时是否需要恢复游戏 */
	private bool needResume;

	private bool confirmed = false;

	public static void Show(string message, int skillId, CallBack_Void_B callback, int depth = 0) {
	}

	void Awake() {
		instance = this;
	}

	void ShowPage(string message, int skillId, CallBack_Void_B callback) {
		// This is an assignment inside the test: needResume records whether the game was running,
		// and only in that case is the state saved and paused.
		if(needResume = LTUIInterface.instance.IsGameRunState()) {
			LTUIInterface.instance.SaveGameStateAndPause();
		}

		labMessage.text = message;
		this.callback = callback;
		this.skillId = skillId;
		confirmed = false;
		RefreshPage();
	}

	void RefreshPage() {
		Item item = ItemManager.instance.GetItem(LTUIInterface.instance.mInf.getSkillItemId(skillId));
		spLogo.spriteName = item.spriteName;
	}

	public void OnConfirm() {
		confirmed = true;
		OnClose ();
	}
	
	public void Close() {
		confirmed = false;
		OnClose ();
	}
	
	/// <summary>
	/// The callback gets confirmed, which is true only when closed through the confirm button.
	/// </summary>
	public void OnClose() {
		if (null != callback) {
			callback(confirmed);
		}
		// The game resumes only if this panel paused it and the player did not confirm.
		if(needResume && !confirmed)
			LTUIInterface.instance.ReverseGameState();
		UIManager.instance.HidePanel(Name);
	}
}
