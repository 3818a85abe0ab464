/*
 * Implements the level-mode hooks: scene changes, end-of-round settlement, resurrection and
 * stamina payments, and routing to the store, upgrade, pause and role screens. A stamina purchase
 * attaches OnPayResult to PaymentManager and keeps the caller's callback until a level-mode result
 * arrives. Most other members forward to LTUIInterface, UIManager, GameDataManager and
 * ItemManager.
 */
using UnityEngine;

public class LevelModelInterface : ModelLevelInterface{
	/// <summary>
	/// Set by BuyPermanentPhysical and cleared by OnPayResult once a result in the level-mode code
	/// range arrives.
	/// </summary>
	private CallBack_Void_B payCallBack;
	
	/// <summary>
	/// Closes the pet atlas and pet choose panels, if they are open, before loading the level-mode
	/// scene.
	/// </summary>
	public void EnterModelLevel()
	{
		if(UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
		{
			UIManager.instance.HidePanel(PetAtlasUI.Name, true);
		}
		
		if(UIManager.instance.GetPanel("PetChoosePanel") != null)
		{
			UIManager.instance.HidePanel("PetChoosePanel", true);
		}
		
		LTUIInterface.instance.GoToLevelModelScene();
	}

	public void ContinueGame()
	{
		// Logs the pay intent, then starts the resurrection payment. ContinueResult repeats this
		// after a successful pay.
		LogSender.SaveIntentPayInfo(PayReason.Buy, 800, GameDataManager.getCurrentRoleId(), 8, PayPos.LEVEL_FAIL, "");
		LTUIInterface.instance.PayPlayerResurrection(false);
	}
	
	private void ContinueResult(bool isPayOk, int cid, int num)
	{
		if(isPayOk)
		{
			ContinueGame();
		}
	}
	
	public void GameOver()
	{
		// Score and gold are committed before the panels close. The menu scene loads only when
		// SetTipUI(true) returns false.
		GameDataManager.setVal(G_DataType.PLAYER_RUN_SORCE, LTUIInterface.instance.GetPlayerRunScoreWithAdd());
		ItemManager.instance.AddItem(ItemID.gold, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.gold));
		
		UIManager.instance.HidePanel("ModelLevelGamePanel");
		UIManager.instance.HidePanel("ResurrectPanel");
		UIManager.instance.HidePanel("GameRunPanel");
		LTUIInterface.instance.IsResult=true;
		if(!LTUIInterface.instance.SetTipUI(true))
			LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
	}
	private void OnMenuLoaded(){
		Debug.Log("GameOverUI : OnMenuLoaded");
		UIManager.instance.HidePanel("GameOverPanel",false);
		GameObject.Find("Start").SendMessage("BackZoomIn");
	}
	
	public void UpdatePlayer()
	{
		UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Level_Model, 500);
	}

	public void PurchaseDiamond()
	{
		UIManager.instance.ShowPanel("StorePanel");
	}
	
	public void PurchaseCoin()
	{
		UIManager.instance.ShowPanel("StorePanel");
	}
	
	public void ChallengeZeroStar()
	{
		// Credits the round's gold as GameOver does, but saves no score and does not leave for the
		// menu.
		ItemManager.instance.AddItem(ItemID.gold, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.gold));
		LTUIInterface.instance.SetTipUI(false);
		LTUIInterface.instance.IsResult = true;
	}
	
	// Method for Model activaty callback to process payment result
	public void BuyPermanentPhysical(ItemID itemId, int num, CallBack_Void_B buyPermanentPhysicalResult)
	{
		// The handler is attached before the purchase starts, so the result reaches OnPayResult.
		// Gold pays with code 230; any other item pays with 231.
		PaymentManager.instance.onPayResult += OnPayResult;
		payCallBack = buyPermanentPhysicalResult;
		int buyBody = -1;
		
		if(itemId == ItemID.gold)
		{
			buyBody = PayCodes.PAY_GAME_LEVEL_PHYSIC_COIN;
		}
		else
		{
			buyBody = PayCodes.PAY_GAME_LEVEL_PHYSIC_DIAMOND;
		}
		
		PaymentManager.instance.StartBuyItem(buyBody,itemId, num);
		
	}
	
	public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
	{
		// Only codes 230 to 250 reach the caller's callback; only such a result ends the wait, so a
		// result for another request leaves the callback and the handler in place.
		if (requestCode >= PayCodes.PAY_GAME_LEVEL_MODULES && requestCode <= PayCodes.PAY_GAME_LEVEL_MODULES_END)
		{
			// A resultCode of 1 counts as success, and any other value reports false. Both buy
			// dialogs are hidden in either case.
			if ( resultCode == 1 )
			{
				if(payCallBack != null)
				{
					payCallBack(true);
				}
			}
			else
			{
				if(payCallBack != null)
				{
					payCallBack(false);
				}
			}
			BuyDiamondUI.Hide();
			
			BuyCoinUI.Hide();
		
			this.payCallBack = null;
			PaymentManager.instance.onPayResult -= OnPayResult;
		}
	}

	public bool shouldShowHelp()
	{
		int roleId = GameDataManager.getCurrentRoleId();
		Item item = ItemManager.instance.GetItem(roleId);
		// True only when the current role is nimakeniba and its item is at level 1.
		if(roleId == (int)ItemID.nimakeniba && item.Level == 1)
		{
			return true;
		}	
		
		return false;
	}
	
	public void UpdatePlayer(bool isFirstTime)
	{
		// isFirstTime is not read; -1 is passed in place of a role id.
		UpgradeUI.Show(-1, EnterUpgradeUIReason.Level_Model, 500);
	}
	
	public void GamePanelOnClose()
	{
		if(LTUIInterface.instance.PauseGame())
		{
			UIManager.instance.ShowPanel("GamePausePanel");
		}
	}
	
	public Vector3 CalculateConstrainOffset(UIPanel panel, Vector2 min, Vector2 max)
	{
		// Returns no offset for any panel or bounds.
		return Vector3.zero;
	}
	
	public void SendGameOverLog(bool result)
	{
		// The game is saved and paused before the score is stored and the play log is sent.
		LTUIInterface.instance.SaveGameStateAndPause();
		GameDataManager.setVal(G_DataType.PLAYER_RUN_SORCE, LTUIInterface.instance.GetPlayerRunScoreWithAdd());
		AldeniaManager.instance.logSender.sendPlayLog(result);	
	}
	
	public void StopBGMWhenModelLevelGameOver()
	{
		LTUIInterface.instance.SaveGameStateAndPause();	
		MusicManager.instance.StopBGM();
	}
	
	public void BackModelLevelListAndShow()
	{
		RolesUI.Show (-1, 0);
	}
	
	public void PlayGameResultVoice()
	{
		MusicManager.instance.PlayWin();
	}
	
	public int getCurRoleLevel()
	{
		return LTUIInterface.instance.GetRoleLevel(GameDataManager.getCurrentRoleId());
	}
	
}
