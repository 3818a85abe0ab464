/*
 * Panel shown when a level attempt fails. Flush fills it from the ChallengeFailedResultMessage in
 * message, which must be assigned first. Scored levels get star and distance fields, time-limit
 * levels get time or distance figures, and every level gets an upgrade counter and the continue
 * cost. Closing goes to the result panel when a scored run still earned stars, and to the
 * zero-star path otherwise. Continue and upgrade go through ModelLevelUIController.ModelLevelImpl.
 * While enabled the panel listens for ItemUpgradeEvent to refresh the counter.
 */
using UnityEngine;

public class UI_ModelLevelChanllegeFailedPanel : MonoBehaviour
{
    public const string Name = "ModelLevelChanllegeFailedPanel";
    public Transform[] star;
    public UILabel distanceToNextStar;
    public UILabel pointType;
    public UISprite levelTypeSprite;
    public UILabel score;
    public UILabel labelContinueText;
    public UILabel labelContinueNumb;
    public Transform distancePanel;
    public UILabel nowPointLabel;
    public UILabel updateLabel;
    public GameObject firstDieHelp;
    public TweenScale[] tweenScales;
    public UILabel distanceDescribe;
    public GameObject handBtnContinue;

    private static UI_ModelLevelChanllegeFailedPanel _instance;
    public ChallengeFailedResultMessage message;
    public void Flush()
    {
        // Scales are reset first, so a tween stopped partway on an earlier show does not leave a
        // button resized.
        foreach (TweenScale ts in tweenScales)
            ts.transform.localScale = Vector3.one;
        // Level 1 shows a free continue with no price. Every other level shows a price of 10.
        if (1 == ModelLevelManager.instance.CurLevelID)
        {
            labelContinueText.text = "复活免费";
            labelContinueNumb.text = "";
        }
        else
        {
            labelContinueText.text = "继续";
            labelContinueNumb.text = "10";
        }

        // For time-limit levels the wording depends on the game type. Other modes describe the gap
        // to the next star.
        if (message.type == UIModeType.TimeLimit)
        {
            if (message.gameType == (int)ModelLevelType.ASSASINATE)
                distanceDescribe.text = "挑战时间只剩";
            else
                distanceDescribe.text = "距离追上只差";
        }
        else
        {
            distanceDescribe.text = "距下一星只差";
        }
        
        if (ModelLevelUIController.ModelLevelImpl.shouldShowHelp())
        {
            firstDieHelp.SetActive(true);
        }
        else
        {
            firstDieHelp.SetActive(false);
        }
        int id = GameDataManager.getCurrentRoleId();
        Item item = ItemManager.instance.GetItem(id);
        // The counter shows 5 minus the current role item's Level and is hidden at zero. For
        // example, Level 3 shows 2.
        if (5 - item.Level == 0)
        {
            updateLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            updateLabel.transform.parent.gameObject.SetActive(true);
            updateLabel.text = (5 - item.Level).ToString();
        }

        // Scored modes light stars below starNumber. Time-limit modes always show every star dark.
        if (message.type != UIModeType.TimeLimit)
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].GetComponent<UISprite>().spriteName = i < message.starNumber ? ConstType.LIANG_STAR : ConstType.AN_STAR;
            }
            score.text = message.targetPoint.ToString() + message.Unit;
            pointType.text = message.Unit;
            distanceToNextStar.text = message.remainNeedToComplete.ToString();
        }
        else
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].GetComponent<UISprite>().spriteName = ConstType.AN_STAR;
            }
            nowPointLabel.text = "当前用时";
            string s = message.targetPoint / 60 + "分" + message.targetPoint % 60 + "秒";
            score.text = message.targetPoint.ToString() + message.Unit;
            if (message.gameType == (int)ModelLevelType.ASSASINATE)
            {
                pointType.text = "秒";
                // For ASSASINATE this is the time left. For example, time 90 and targetPoint 75
                // gives 15 seconds.
                distanceToNextStar.text = (message.time - message.targetPoint).ToString();
            }
            else
            {
                pointType.text = "米";
                // Other time-limit types show the stored BOSS_TOTAL_DISTANCE in metres rather than
                // a value from message.
                distanceToNextStar.text = GameDataManager.getVali(G_DataType.BOSS_TOTAL_DISTANCE, false).ToString();
            }
        }


        levelTypeSprite.spriteName = message.spriteName;
        // No button pulses while the help is shown. If the counter is above zero, Range(0, 2)
        // picks tween 0 or 1 and the other stays at normal scale. At zero only tweenScales[1]
        // plays. tweenScales needs at least two entries.
        if (!firstDieHelp.activeSelf)
        {
            if (5 - item.Level > 0)
            {
                int randTween = Random.Range(0, 2);
                tweenScales[randTween].ResetToBeginning();
                tweenScales[randTween].PlayForward();
                tweenScales[1 - randTween].transform.localScale = Vector3.one;
            }
            else
            {
                tweenScales[1].ResetToBeginning();
                tweenScales[1].PlayForward();
            }
        }
    }

    void StopTweenScales()
    {
        foreach (TweenScale ts in tweenScales)
        {
            // Cancelling and disabling stop a tween mid-play, and the scale reset leaves the
            // button at its normal size.
            ts.CancelInvoke();
            ts.enabled = false;
            ts.transform.localScale = Vector3.one;
        }
    }

    public void OnCloseFailedPanelAndShowResult()
    {
        StopTweenScales();
        // The game panel is reset and both panels are hidden before the outcome is decided.
        UI_ModelLevelGamePanel.instance.ResetValue();
        UIManager.instance.HidePanel("ModelLevelGamePanel", false);
        UIManager.instance.HidePanel(Name, false);


        // Only scored modes can earn stars on failure. gameOverAndGetReward gets the reached
        // targetPoint, and one or more stars shows the result panel and skips the zero-star path.
        // Time-limit modes always take the zero-star path.
        if (message.type != UIModeType.TimeLimit)
        {
            GameOverMessage gameOverMessage = ModelLevelManager.instance.gameOverAndGetReward(message.targetPoint);
            if (gameOverMessage.starNumber > 0)
            {
                UIManager.instance.ShowPanel("ModelLevelResultPanel", 0);
                UI_ModelLevelResultPanel.instance.message = gameOverMessage;
                UI_ModelLevelResultPanel.instance.Flush();
                return;
            }
        }

        ModelLevelUIController.ModelLevelImpl.SendGameOverLog(false);
        ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
        
    }
       

    private void OnClose()
    {
        // Closing is ignored while the first-death help is showing.
        if (!firstDieHelp.activeSelf)
            OnCloseFailedPanelAndShowResult();
    }

    public void OnClickContinue()
    {
        StopTweenScales();
        ModelLevelUIController.ModelLevelImpl.ContinueGame();
    }

    public void OnClickUpdateButton()
    {
        StopTweenScales();
        firstDieHelp.SetActive(false);
        // shouldShowHelp is read again for UpdatePlayer's argument after the help object has been
        // hidden.
        ModelLevelUIController.ModelLevelImpl.UpdatePlayer(ModelLevelUIController.ModelLevelImpl.shouldShowHelp());
        tweenScales[1].ResetToBeginning();
        tweenScales[1].PlayForward();
		Debug.Log ("ModelLevelManager.instance.CurLevelID = " + ModelLevelManager.instance.CurLevelID);
		Debug.Log ("nFreeDeadTime = " + PlayerUtils.GetInt("nFreeDeadTime", 0));
		// The hand hint on continue appears on level 1 when nFreeDeadTime is 1, or on later levels
		// when nDeadTime is 1. && binds tighter than ||, so these are two separate cases.
		if (1 == ModelLevelManager.instance.CurLevelID && 1 == PlayerUtils.GetInt ("nFreeDeadTime", 0) ||
			ModelLevelManager.instance.CurLevelID > 1 && 1 == PlayerUtils.GetInt ("nDeadTime", 0))
		{
			Debug.Log ("--------------handBtnContinue.active = true");
			handBtnContinue.active = true;
		}
    }

    void Awake()
    {
        _instance = this;
    }

	void OnEnable()
	{
		Debug.Log ("----------------------OnEnable-----------------------------");
		// The listener is paired with removeListener in OnDisable, so upgrades refresh the counter
		// only while the panel is enabled.
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemCountChangeEvent);
		StopTweenScales ();
		handBtnContinue.active = false;
		// The hint starts hidden. Past level 1, with nPayedDeadTime at 1, it is shown only when
		// the current role level is above 1.
		if(ModelLevelManager.instance.CurLevelID > 1 && 1 == PlayerUtils.GetInt ("nPayedDeadTime", 0))
		{
			Debug.Log ("--------------handBtnContinue.active = true");
			handBtnContinue.SetActive (ModelLevelUIController.ModelLevelImpl.getCurRoleLevel() > 1);
		}
		Debug.Log ("ModelLevelManager.instance.CurLevelID=" + ModelLevelManager.instance.CurLevelID);
		Debug.Log ("--------------nUnFreeDeadTime = " + PlayerUtils.GetInt ("nPayedDeadTime", 0));
		Debug.Log ("--------------nFreeDeadTime   = " + PlayerUtils.GetInt ("nFreeDeadTime", 0));
	}
	void OnDisable()
	{
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemCountChangeEvent);
	}
	public void OnItemCountChangeEvent(object sender,GameEvent evet)
	{
		int fightID = GameDataManager.getCurrentRoleId ();
		Item item = ItemManager.instance.GetItem (fightID);
		ItemUpgradeEvent itemEvent = (ItemUpgradeEvent)evet;
		// Only an upgrade of the current role's item refreshes the counter, using the same rule as
		// Flush.
		if ((int)itemEvent.itemId == item.itemId) 
		{
			if (5 - item.Level == 0)
			{
				updateLabel.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				updateLabel.transform.parent.gameObject.SetActive(true);
				updateLabel.text = (5 - item.Level).ToString();
			}
		}
	}

    public static UI_ModelLevelChanllegeFailedPanel instance
    {
        get
        {
            return _instance;
        }
    }
}
