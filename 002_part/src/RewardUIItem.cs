/*
 * A single reward row. show copies the task's ID, type and reward and sets the icon, the text and
 * which status marker is visible. OnClickGetRwd claims by task type. A common row removes its ID
 * from the shared done list, saves it, grants the reward and slides out before destroying itself.
 * Daily and merit claims go through RewardUI, which grants, saves and refreshes the rows in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RewardUIItem : MonoBehaviour {

	private UIGrid mGrid;
	private int mIndex;
	private ETaskType mTaskType;
	private ItemID mRewardID;
	private int mRewardNum;
	public List<int> vecDoneTaskIndex = new List<int> ();
	
	public TweenPosition mTweenPos;

	public UISprite SpriteRwdIcon;
	public UILabel  LabelRewardCount;
	public UILabel  ContentCommnLabel;
	public GameObject LayerOther;
	public UILabel  ContentOtherLabel;
	public UILabel RationTextSprite;
	public UISprite RationIconSprite;
	public GameObject BtnGetRwd;
	public GameObject TipRwdNot;
	public GameObject TipRwdYet;

	// Use this for initialization
	public void Start ()
	{
		// Takes the same list object as the panel, so removing an ID here changes the panel's list
		// too.
		vecDoneTaskIndex = RewardUI.instance.vecDoneTaskIndex;
	}

	/// <summary>
	/// The icon is set only for coin or diamond rewards, so any other reward ID keeps the current
	/// sprite. Common tasks show a single description, and the other types add progress text and a
	/// fill amount. Exactly one marker is active: not done, done and claimed, or the claim button
	/// for done and unclaimed.
	/// </summary>
	public void show(TaskVO taskVO, bool bRwdGotten = false)
	{
		mIndex        = taskVO.nIndex;
		mTaskType     = (ETaskType)taskVO.nTaskType;
		mRewardID     = (ItemID)taskVO.nRewardID;
		mRewardNum    = taskVO.nRewardNum;

		if (ItemID.Coin == mRewardID)
		{
			SpriteRwdIcon.spriteName = "xr_jinbi";
		} 
		else if(ItemID.Diamond == mRewardID) 
		{
			SpriteRwdIcon.spriteName = "zs_1zuanshi";
		}

		LabelRewardCount.text = "" + mRewardNum;

		ContentCommnLabel.gameObject.SetActive(ETaskType.TaskCommon == mTaskType);
		LayerOther.gameObject.SetActive(!ContentCommnLabel.active);

		if (ETaskType.TaskCommon == mTaskType) 
		{
			ContentCommnLabel.text = taskVO.getTargetDesc ();
		} 
		else 
		{
			ContentOtherLabel.text = taskVO.getTargetDesc ();
			RationTextSprite.text = taskVO.getRationText();
			RationIconSprite.fillAmount = taskVO.getRationValue();
		}

		TipRwdNot.gameObject.SetActive(!taskVO.IsTargetDone());
		TipRwdYet.gameObject.SetActive(taskVO.IsTargetDone() && bRwdGotten);
		BtnGetRwd.gameObject.SetActive(taskVO.IsTargetDone() && !bRwdGotten);
	}

	public void OnClickGetRwd()//只用在领取奖励的时候
	{
		MusicManager.instance.PlayRspReward();
		GameSrvCtl.DoSuperViseBtn(SuperVisor.clickTaskReward);

		string strMessage = "恭喜你获得了\n";
		if(ItemID.Coin == mRewardID)
			strMessage = strMessage + mRewardNum + "个金币";
		else if(ItemID.Diamond == mRewardID)
			strMessage = strMessage + mRewardNum + "个钻石";

		UIManager.instance.showAlertTip(strMessage);

		// Common rewards are granted in GetCommRwdAndDeleteItem. Daily and merit rewards are
		// granted inside RewardUI's Mark methods.
		if (ETaskType.TaskCommon == mTaskType)
		{
			GetCommRwdAndDeleteItem();
		}
		else if (ETaskType.TaskDaily == mTaskType) 
		{
				RewardUI.instance.MarkDailyTaskRwdGotten(mIndex);
				RewardUI.instance.updateDailyTask();
		}
		else if (ETaskType.TaskMerit == mTaskType) 
		{
				RewardUI.instance.MarkMeritTaskRwdGotten(mIndex);
				RewardUI.instance.updateMeritTask();
		}
	}

	private void GetCommRwdAndDeleteItem()
	{
		// Slides the row 800 units to the right, and the finish callback destroys it. After the ID
		// is removed, the rest are joined with commas, so [3, 5, 9] minus 5 saves as "3,9". The
		// reward is granted only if mIndex is in the list.
		mGrid = transform.parent.GetComponent<UIGrid> ();
		Vector3 localPos = transform.localPosition;
		mTweenPos.enabled = false;
		mTweenPos.from = localPos;
		mTweenPos.to = new Vector3(localPos.x + 800, localPos.y, localPos.z);
		mTweenPos.onFinished.Add(new EventDelegate(MTweenPosEventDelegate));
		mTweenPos.PlayForward ();

		for(int i = 0; i < vecDoneTaskIndex.Count; ++i)
		{
			if(vecDoneTaskIndex[i]==mIndex)
			{
				vecDoneTaskIndex.RemoveAt(i);

				string strResult = "";			    
			    for (int index = 0; index < vecDoneTaskIndex.Count - 1; ++index )
			    {
			        strResult += vecDoneTaskIndex[index] + ",";
			    }

                if (vecDoneTaskIndex.Count > 0)
                {
                    strResult += vecDoneTaskIndex[vecDoneTaskIndex.Count - 1];
                }

				MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, strResult);

				ItemManager.instance.AddItem(mRewardID, mRewardNum);
				break;
			}
		}
	}

	private void MTweenPosEventDelegate()
	{
		// Once the last common ID has been claimed, the panel's no-reward tip is updated before
		// the row is destroyed and the grid repositioned.
		if (vecDoneTaskIndex.Count <= 0)
		{
			RewardUI.instance.setNoRewardMark();
		}

		Destroy(gameObject);
		if(null != mGrid)
		{
			mGrid.repositionNow = true;
		}
	}
}
