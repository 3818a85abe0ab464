/*
 * Shows a panel with a tip text and the sprite of the given item; closing it hides this panel and
 * the running game panel, then loads the menu scene and clears the game-over panel once that scene
 * is ready.
 */
using UnityEngine;

public class BuyItemTipUI : MonoBehaviour {
	public static BuyItemTipUI instance;
	void Awake()
	{
		instance = this;
	}
	const string Name="BuyItemTipPanel";
	
	public UILabel tipInfo;
	public UISprite itemSprite;
	
	/// <summary>
	/// Awake sets instance, so the panel is shown first and its page is filled after.
	/// </summary>
	public static void Show(int itemid, string tipinfo)
	{
		UIManager.instance.ShowPanel(Name,0);
		instance.ShowPage(itemid, tipinfo);
	}
	
	public void ShowPage(int itemid, string tipinfo)
	{
		tipInfo.text = tipinfo;
		itemSprite.spriteName = ItemManager.instance.GetItem(itemid).spriteName;
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name,false);
		LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
		UIManager.instance.HidePanel("GameRunPanel",false);
	}
	private void OnMenuLoaded(){
		Debug.Log("GameOverUI : OnMenuLoaded");
		UIManager.instance.HidePanel("GameOverPanel",false);
		GameObject.Find("Start").SendMessage("BackZoomIn");
	}
}
