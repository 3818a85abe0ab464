/*
 * Handles the popup for returning to the main menu. Cancelling just hides it. Confirming banks the
 * run's normal currency, hides the in-game panels and loads the menu scene, and once that scene is
 * loaded a callback resets the round style and game mode.
 */
using UnityEngine;

public class BackMenuUI : MonoBehaviour
{

	public void OnClose()
    {
        UIManager.instance.HidePanel("BackMainPanel");
    }
	
    public void OnConfirm()
    {
        // The run's collected normal currency goes into the inventory before leaving, so gold
        // gathered in an abandoned run is kept.
        int gold = LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemID.Currency_Normal);
        ItemManager.instance.AddItem((int)ItemID.Currency_Normal, gold);

            UIManager.instance.HidePanel("GamePausePanel");
            UIManager.instance.HidePanel("ModelLevelGamePanel");
            UIManager.instance.HidePanel("GameRunPanel");
            UIManager.instance.HidePanel("BackMainPanel");
			if(LTUIInterface.instance.mInf.isTutorial())
            {
                UIManager.instance.HidePanel("TutorialPanel");
            }
            LTUIInterface.instance.GotoMenuScene(new LTUIInterface.OnMenuSceneLoaded(OnMenuLoaded));
	}

    private void OnMenuLoaded()
    {
        GameDataManager.setVal(G_DataType.nCurRoundStyle, 1);
        LTUIInterface.instance.gameModel = GameModel.NormalType;
        LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
        // Runs only after the menu scene has loaded, so the object named Start can be found and
        // sent ZoomIn.
        GameObject.Find("Start").SendMessage("ZoomIn");
    }

}
