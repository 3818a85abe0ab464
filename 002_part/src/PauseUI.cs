/*
 * Pause panel for a running round. On opening it reports the pause to the SDK and shows the
 * round's coins without their bonus part. It then either resumes play or credits those coins and
 * loads the menu scene, where the game mode is reset to normal once loading finishes.
 */
using UnityEngine;
using LitJson;

public class PauseUI : MonoBehaviour
{
    public UILabel currentCoin;
    public UILabel currentDebris;
    public UILabel currentTimes;
    int nCoinNum;
    void OnEnable()
    {
        SDKManager.instance.sdkInstance.OnGamePause();

        // The shown and later credited coins exclude the added part: with 120 including additions
        // and 20 added, 100 is used.
        nCoinNum = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Coin) - LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.Coin);
        currentCoin.text = nCoinNum.ToString();
    }

	void OnClose ()
    {
		ContinueGame ();
	}

    void ContinueGame()
    {
        if (GameModel.BossModel == LTUIInterface.instance.gameModel)
        {
            LTUIInterface.instance.ResumeBossAnimation();
        }
        UIManager.instance.HidePanel("GamePausePanel", false);
        LTUIInterface.instance.ResumeGame();
    }

    void OnMenu()
    {
        // Only a positive amount is credited, so a round with no coins leaves the inventory
        // unchanged.
        if (nCoinNum > 0)
        {
            ItemManager.instance.AddItem((int)ItemID.Coin, nCoinNum);
        }
        UIManager.instance.HidePanel("GamePausePanel", false);
        UIManager.instance.HidePanel("GameRunPanel", false);
        GameDataManager.CurrentGaming = false;
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
    }

    void OnMenuLoaded()
    {
        Debug.Log("PauseUI  :  OnMenuLoaded");
        LTUIInterface.instance.gamePrevModel = GameModel.NormalType;
        LTUIInterface.instance.gameModel = GameModel.NormalType;

        GameDataManager.setVal(G_DataType.GameModel, (int)LTUIInterface.instance.gameModel);

        GameObject.Find("Start").SendMessage("ZoomIn");
    }
}
