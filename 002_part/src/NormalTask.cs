/*
 * Drives the main-line task shown during a run. initTaskVOList sorts the TaskAndReward config rows
 * into three static lists by task type. InitData then draws a random copy from the common list,
 * and Update calls Flush every frame to read distance, coins or ducks, update the score label and
 * ease the slider toward the progress ratio, until isFinished is set. FinishTask, the tween
 * handlers and three effect presets play the completion sequence, and getTaskDoneRate and
 * getTaskLeftDesc report the same progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NormalTask : MonoBehaviour {
	/// <summary>
	/// Filled once by initTaskVOList and shared by every instance; InitData draws only from
	/// VecCommnTaskVO.
	/// </summary>
	public static List<TaskVO> VecCommnTaskVO = new List<TaskVO>();
	public static List<TaskVO> VecDailyTaskVO = new List<TaskVO>();
	public static List<TaskVO> VecMeritTaskVO = new List<TaskVO>();
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened NormalTask.
	/// </summary>
	public static NormalTask instance;
	public Transform taskUI;
	public UISlider slider;
	public UISprite typeSprite;
	public UILabel scoreLabel;

	public Transform targetPanel;
	public UISprite targetTypeSprite;
	public UILabel targetLabel;
	public Transform finishTarget;
	public GameObject reward;
	public UILabel rewardNum;
	public TweenPosition coinTweenPostion;
	public Transform coinDestPosition;
	public GameObject effect1;
	public Color effectColor1;
	public float effectLifeTime1;
	public float effectSize1;

	public Color effectColor2;
	public float effectLifeTime2;
	public float effectSize2;

	public Color effectColor3;
	public float effectLifeTime3;
	public float effectSize3;

	public TweenScale coinTweenScale;
	public GameObject coinGO;
	public UILabel taskContent;

	public float fTime;
	public TweenScale frameScale;

	/// <summary>
	/// Lerp rate for the slider: each frame closes Time.deltaTime * 5 of the remaining gap, about
	/// 8% at 60 fps.
	/// </summary>
	float speed = 5;
	string[] typeSpriteNames = new string[] { "gq_lichengicon", "gq_jinbiicon", "gq_xiaohuangyaicon" };

	ECommonTaskType mType;
	private ParticleSystem mEffectPartical;

	float curDistance;
	int curCoinCount;
	/// <summary>
	/// Comes from getTargetValue, which checks fields in the same order getCommonType does, so it
	/// is above zero whenever mType is Distance, Coin or Duck.
	/// </summary>
	float mTaskValue;
	/// <summary>
	/// Raw current/target ratio and not clamped: 750 m on a 500 m task gives 1.5.
	/// </summary>
	float targetSliderValue;

	/// <summary>
	/// Once true, Update stops calling Flush, so the label and slider keep the values FinishTask
	/// set.
	/// </summary>
	bool isFinished = false;

	public static void initTaskVOList() {
		// Loads only while the common list is empty; rows whose nTaskType matches none of the
		// three ETaskType values are dropped.
		if (0 == NormalTask.VecCommnTaskVO.Count) {
			List<TaskVO> taskVOList = new List<TaskVO>();

			FileUtil.loadConfig("TaskAndReward", ref taskVOList);
			for(int i = 0; i < taskVOList.Count; i++) {
				// 主线任务
				if((int)ETaskType.TaskCommon == taskVOList[i].nTaskType)
					NormalTask.VecCommnTaskVO.Add(taskVOList[i]);
				// 每日任务
				else if((int)ETaskType.TaskDaily == taskVOList[i].nTaskType)
					NormalTask.VecDailyTaskVO.Add(taskVOList[i]);
				// 功绩任务
				else if((int)ETaskType.TaskMerit == taskVOList[i].nTaskType)
					NormalTask.VecMeritTaskVO.Add(taskVOList[i]);
			}
		}
	}

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		InitData();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isFinished) {
			Flush();
		}
	}

	/// <summary>
	/// Reset in InitData and read in Flush; nothing in this class increments it.
	/// </summary>
	public int curDuckCount = 0;
	void Flush() {
		// With mType None no case runs, so targetSliderValue keeps its previous value while the
		// slider still lerps toward it.
		switch(mType) {
		case ECommonTaskType.Distance:
			curDistance = DynamicData.RunDistance;
			// The label stops at the target while the ratio keeps growing; 620 m on a 500 m task
			// shows 500, but targetSliderValue becomes 1.24.
			if(curDistance <= mTaskValue) {
				scoreLabel.text = "" + (int)curDistance;
			} else {
				scoreLabel.text = "" + (int)mTaskValue;
			}
			targetSliderValue = curDistance / mTaskValue;
			break;
		case ECommonTaskType.Coin:
			// The coin count comes from the game data store; the int count divided by the float
			// mTaskValue gives a float ratio.
			curCoinCount = GameDataManager.getVali(G_DataType.MODEL_COIN_NUM);
			if(curCoinCount <= mTaskValue) {
				scoreLabel.text = "" + curCoinCount;
			} else {
				scoreLabel.text = "" + (int)mTaskValue;
			}
			targetSliderValue = curCoinCount / mTaskValue;
			break;
		case ECommonTaskType.Duck:
			if(curDuckCount <= mTaskValue) {
				scoreLabel.text = "" + curDuckCount;
			} else {
				scoreLabel.text = "" + (int)mTaskValue;
			}
			targetSliderValue = curDuckCount / mTaskValue;
			break;
		}
		slider.value = Mathf.Lerp(slider.value, targetSliderValue, Time.deltaTime * speed);
	}

	TaskVO curTask = null;
	void InitData() {
		List<TaskVO> list = NormalTask.VecCommnTaskVO;
		// With no common tasks loaded, nothing here runs and the labels and mType keep their
		// previous values.
		if(null != list && list.Count > 0) {
			// The integer form of Random.Range excludes its upper bound, so the index always falls
			// inside the list.
			int nIndex = UnityEngine.Random.Range(0, list.Count);
			// A copy of the config row, so changes to curTask never touch the shared static list.
			curTask = new TaskVO(list[nIndex]);
			mType = curTask.getCommonType();
			mTaskValue = curTask.getTargetValue();
			targetLabel.text = curTask.getTargetDesc();
			taskContent.text = curTask.getTargetDesc();
			typeSprite.spriteName = curTask.getTargetSpriteName();
			targetTypeSprite.spriteName = curTask.getTargetSpriteName();
			curDistance = 0;
			curCoinCount = 0;
			curDuckCount = 0;
			isFinished = false;
			rewardNum.text = "" + curTask.nRewardNum;
			targetPanel.gameObject.SetActive(true);

			// The task HUD appears only in NormalType mode with the IsTutorial pref at 0; a
			// missing key reads as 1 and keeps it hidden.
			if(LTUIInterface.instance.gameModel == GameModel.NormalType && PlayerPrefs.GetInt("IsTutorial", 1) == 0)
				taskUI.gameObject.SetActive(true);
			else
				taskUI.gameObject.SetActive(false);
		}

	}
	
	public void FinishTask() {
		// Does nothing until progress reaches the target, and it runs once per task because
		// isFinished is set here.
		if(targetSliderValue >= 1 && !isFinished) {
			slider.value = 1;
			isFinished = true;
			// Second effect1 preset (size, color and lifetime 2), placed at the reward object's
			// origin.
			GameObject go = Instantiate(effect1) as GameObject;
			mEffectPartical = go.GetComponent<ParticleSystem>();
			mEffectPartical.startSize = effectSize2;
			mEffectPartical.startColor = effectColor2;
			mEffectPartical.startLifetime = effectLifeTime2;
			go.transform.parent = reward.transform;
			go.transform.localPosition = Vector3.zero;

			// 播放任务完成动画
			scoreLabel.text = "" + (int)mTaskValue;
			finishTarget.gameObject.SetActive(true);
			// Needs at least two TweenPosition components on finishTarget: index 0 plays here and
			// index 1 plays in FinishTargetTweenPos.
			TweenPosition[] posArr = finishTarget.GetComponents<TweenPosition>();
			posArr[0].ResetToBeginning();
			posArr[0].PlayForward();
			// Called directly, so the coin object is hidden and, if coinTweenScale still exists,
			// its scale tween replays.
			AfterCoinTweenPostion();

			LTUIInterface.instance.PlayTurnBackHeadAni();
		}
	}

	/// <summary>
	/// Removes the scale tween component, so the null check in AfterCoinTweenPostion skips the
	/// scale replay afterwards.
	/// </summary>
	public void AfterCoinTweenScale() {
		Destroy(coinTweenScale);
	}

	public void FinishTargetTweenPos() {
		// 记录完成的任务编号
		string completeNumbers = MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers);
		Debug.Log("---completeNumbers is:" + completeNumbers);
		string nIndex = curTask.nIndex.ToString();
		// Builds a comma-separated list: an empty save plus index 3 gives "3", and then index 7
		// gives "3,7"; the same index is appended again if it completes again.
		if(0 != completeNumbers.Length)
			nIndex = "," + nIndex;
		completeNumbers += nIndex;
		MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, completeNumbers);
		Debug.Log("---completeNumbers is:" + completeNumbers);

		TweenPosition[] posArr = finishTarget.GetComponents<TweenPosition>();
		posArr[1].ResetToBeginning();
		posArr[1].PlayForward();
	}

	public void AfterTargetTweenPos() {
		finishTarget.gameObject.SetActive(false);
	}

	public void PlayCoinTweenPos() {
		coinTweenPostion.gameObject.SetActive(true);
		GameObject go = Instantiate(effect1) as GameObject;
		mEffectPartical = go.GetComponent<ParticleSystem>();
		mEffectPartical.startSize = effectSize3;
		mEffectPartical.startColor = effectColor3;
		mEffectPartical.startLifetime = effectLifeTime3;
		go.transform.parent = coinTweenPostion.transform;
		go.transform.localPosition = Vector3.zero;
		// The end point is the destination's local position at the moment the flight starts; the
		// third effect preset rides along on the coin.
		coinTweenPostion.to = new Vector3(coinDestPosition.localPosition.x, coinDestPosition.localPosition.y, coinDestPosition.localPosition.z);
		coinTweenPostion.ResetToBeginning();
		coinTweenPostion.PlayForward();
	}
	
	public void AfterCoinTweenPostion() {
		coinTweenPostion.gameObject.SetActive(false);
		if(coinTweenScale != null) {
			coinTweenScale.ResetToBeginning();
			coinTweenScale.PlayForward();
		}
	}
	
	public void TargetTweenPos() {
		// Started by name so that fTime is passed as the single argument; the string must match
		// PlayScaleNarrow exactly.
		StartCoroutine("PlayScaleNarrow", fTime);
	}

	IEnumerator PlayScaleNarrow(float nTime) {
		yield return new WaitForSeconds(nTime);
		frameScale.ResetToBeginning();
		frameScale.PlayForward();
	}

	public void PlayPositionMove() {
		targetPanel.gameObject.SetActive(false);
		typeSprite.gameObject.SetActive(true);
		TweenPosition movePos = typeSprite.GetComponent<TweenPosition>();
		movePos.ResetToBeginning();
		movePos.PlayForward();
	}

	/// <summary>
	/// Does the same steps as PlayPositionMove, after a one-second wait.
	/// </summary>
	IEnumerator ClosePanel() {
		yield return new WaitForSeconds(1);
		targetPanel.gameObject.SetActive(false);
		typeSprite.gameObject.SetActive(true);
		TweenPosition movePos = typeSprite.GetComponent<TweenPosition>();
		movePos.ResetToBeginning();
		movePos.PlayForward();
	} 

	public void PauseGame() {
		// The SDK pause notice and the player animation pause run only when
		// LTUIInterface.PauseGame returns true.
		if(LTUIInterface.instance.PauseGame()) {
			SDKManager.instance.sdkInstance.OnGamePause();
			LTUIInterface.instance.PausePlayerAnimation();
		}
	}
	public void ContinueGame() {

	}
	/// <summary>
	/// Replays the type icon's scale tween and attaches the first effect preset; mEffectPartical
	/// only refers to the most recently created effect.
	/// </summary>
	public void AfterTypeSpriteTPos() {
		TweenScale ts = typeSprite.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();

		GameObject go = Instantiate(effect1) as GameObject;
		mEffectPartical = go.GetComponent<ParticleSystem>();
		mEffectPartical.startSize = effectSize1;
		mEffectPartical.startColor = effectColor1;
		mEffectPartical.startLifetime = effectLifeTime1;
		go.transform.parent = typeSprite.transform;
		go.transform.localPosition = Vector3.zero;
	}

	public int getTaskDoneRate() {
		// Not clamped, and it truncates: progress of 1.5 returns 150, and 0.999 returns 99.
		return (int)(targetSliderValue * 100);
	}

	/// <summary>
	/// Remaining amount is target minus current, truncated; it turns negative once the target is
	/// passed, so 500 − 620 gives -120, and a None type returns "".
	/// </summary>
	public string getTaskLeftDesc() {
		if(ECommonTaskType.Distance == mType) {
			return "滑行" + (int)(mTaskValue - curDistance) + "M";
		} else if(ECommonTaskType.Coin == mType) {
			return "拾取" + (int)(mTaskValue - curCoinCount) + "个金币";
		} else if(ECommonTaskType.Duck == mType) {
			return "撞击" + (int)(mTaskValue - curDuckCount) + "个小黄鸭";
		}
		return "";
	}
} // end class
