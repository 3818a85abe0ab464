/*
 * Builds the task reward panel from three task sources: common tasks, whose finished IDs are saved
 * as a comma list; a saved pick of daily tasks; and merit tasks, which have one saved claimed flag
 * per config entry. Awake restores the daily and merit state into lists once, and OnEnable builds
 * the rows and focuses the common tab. Each row is a RewardUIItem that calls back through the
 * static instance to claim. A claim grants the item, rewrites the saved string and refreshes the
 * existing rows in place, in the order the show methods laid them out.
 */
using System.Collections.Generic;
using UnityEngine;

//负责刷新任务奖励界面

public class RewardUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the panel that woke last is the one RewardUIItem reaches through this
	/// field.
	/// </summary>
	public static RewardUI instance;
	public GameObject btnMum;
	public GameObject btnPet;
	public GameObject btnDad;
	public GameObject rewardNoneTip;
	public GameObject rewardItemUnit;
	public UIGrid mGridCommn;
	public UIGrid mGridDaily;
	public UIGrid mGridMerit;
		
	public GameObject AreaCommnFore;
	public GameObject AreaDailyFore;
	public GameObject AreaMeritFore;

	public const string Name = "RewardPanel";

	/// <summary>
	/// Number of daily tasks picked when the config holds at least this many.
	/// </summary>
	private const int DIALY_TAST_SIZE = 5;

	/// <summary>
	/// Raw text read in showCommTask. vecDoneTaskIndex holds its parsed IDs, and each RewardUIItem
	/// gets the same list object in Start, so an ID a row removes is also gone from this list.
	/// </summary>
	public string strDoneTaskIndex;//用来记录当前完成了，但还没有领取过的任务类ID
	public List<int> vecDoneTaskIndex = new List<int>();

	/// <summary>
	/// Today's picked daily tasks, saved as alternating ID and claimed-flag fields.
	/// </summary>
	private List<DailyTaskVO> vecDialyTaskVO = new List<DailyTaskVO>();
	/// <summary>
	/// Claimed flags matched to NormalTask.VecMeritTaskVO by position, not by task ID.
	/// </summary>
	private List<bool> vecMeritTaskStatus = new List<bool>();

	private ETaskType curTaskType = ETaskType.TaskNone;

	/// <summary>
	/// Loads only while the list is empty. The saved form is "1" or "0" per config entry, joined by
	/// ';', so "1;0;0" means the first merit task was claimed. An empty save creates all-false
	/// flags and stores them at once. Any field other than "1" reads as false.
	/// </summary>
	void initMeritTaskState()
	{
		if (vecMeritTaskStatus.Count == 0)
		{
			string strState = MsgSaveManager.getString(MsgSaveTag.sMeritTaskState);
			if ("" == strState)
			{
				for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
				{
					vecMeritTaskStatus.Add(false);
				}
				saveMeritTaskState();
			}
			else
			{
				string[] strVals = strState.Split(';');
				for (int i = 0; i < strVals.Length; i++)
				{
					vecMeritTaskStatus.Add("1" == strVals[i]);
				}
				// Merit tasks added to the config after the state was saved start unclaimed.
				for (int i = vecMeritTaskStatus.Count; i < NormalTask.VecMeritTaskVO.Count; i++)
				{
					vecMeritTaskStatus.Add(false);
				}
			}
		}

	}

	/// <summary>
	/// Rebuilds the whole string, with ';' only between fields, so the flags true, false, false
	/// save as "1;0;0".
	/// </summary>
	void saveMeritTaskState()
	{
		string strState = "";
		for (int i = 0; i < vecMeritTaskStatus.Count; i++)
		{
			strState += vecMeritTaskStatus[i] ? "1" : "0";
			strState += (i == vecMeritTaskStatus.Count - 1) ? "" : ";";
		}

		MsgSaveManager.save(MsgSaveTag.sMeritTaskState, strState);
	}

	/// <summary>
	/// Finds the config entry with this task ID and uses its position as the flag index, then
	/// grants the reward, sets the flag and saves. An ID that is not in the config changes nothing.
	/// </summary>
	public void MarkMeritTaskRwdGotten(int nIndex)
	{
		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (nIndex == NormalTask.VecMeritTaskVO[i].nIndex)
			{
				ItemManager.instance.AddItem((ItemID)NormalTask.VecMeritTaskVO[i].nRewardID, NormalTask.VecMeritTaskVO[i].nRewardNum);
				vecMeritTaskStatus[i] = true;
				saveMeritTaskState();
				break;
			}
		}
	}

	/// <summary>
	/// The early return limits this to one load per instance. An empty save makes a new random pick
	/// and stores it, while a saved string is rebuilt into the list.
	/// </summary>
	void initDailyTaskVO()
	{
		if (vecDialyTaskVO.Count > 0) return;

		List<TaskVO> vecAllDailyVO = NormalTask.VecDailyTaskVO;//从配置表里读取出所有日常任务。
		string strDailyTaskData = MsgSaveManager.getString(MsgSaveTag.sTaskDaily);
		if ("" == strDailyTaskData)
		{
			List<int> vecID = new List<int>();
			for (int i = 0; i < vecAllDailyVO.Count; i++)
			{
				vecID.Add(vecAllDailyVO[i].nIndex);//从配置表中读取出任务ID
			}

			if (vecID.Count < DIALY_TAST_SIZE) //如果少于5个就全部显示
			{
				// Each pass takes a random one of the IDs left, until none is left.
				for (int m = 0; vecID.Count > 0; m++)
				{
					// The int overload of Random.Range excludes the upper bound, so nRandom is
					// always a valid index into the shrinking ID list.
					int nRandom = Random.Range(0, vecID.Count);
					for (int i = 0; i < vecAllDailyVO.Count; i++)
					{
						if (vecID[nRandom] == vecAllDailyVO[i].nIndex)
						{
							DailyTaskVO dailyVO = new DailyTaskVO();
							dailyVO.m_VO = vecAllDailyVO[i];
							dailyVO.m_nIndex = vecAllDailyVO[i].nIndex;
							dailyVO.m_bGotten = false;
							vecDialyTaskVO.Add(dailyVO);
							// The save string holds "id;flag" pairs joined by ';', so picking
							// tasks 7 then 3 gives "7;0;3;0". When m is 0, no leading separator is
							// written.
							strDailyTaskData += (m == 0) ? "" : ";";
							strDailyTaskData += dailyVO.m_nIndex + ";" + (dailyVO.m_bGotten ? "1" : "0");
							break;
						}
					}
					// Dropping the drawn ID keeps it from being drawn again.
					vecID.RemoveAt(nRandom);
				}
				MsgSaveManager.save(MsgSaveTag.sTaskDaily, strDailyTaskData);
			}
			else //否则挑选五个显示
			{
				// Each pass takes a random one of the IDs left, so five different tasks are chosen.
				for (int m = 0; m < DIALY_TAST_SIZE; m++)
				{
					// With 8 configured IDs, the five draws come from 8, 7, 6, 5 and 4 remaining
					// IDs.
					int nRandom = Random.Range(0, vecID.Count);
					for (int i = 0; i < vecAllDailyVO.Count; i++)
					{
						if (vecID[nRandom] == vecAllDailyVO[i].nIndex)
						{
							DailyTaskVO dailyVO = new DailyTaskVO();
							dailyVO.m_VO = vecAllDailyVO[i];
							dailyVO.m_nIndex = vecAllDailyVO[i].nIndex;
							dailyVO.m_bGotten = false;
							vecDialyTaskVO.Add(dailyVO);
							strDailyTaskData += (m == 0) ? "" : ";";
							strDailyTaskData += dailyVO.m_nIndex + ";" + (dailyVO.m_bGotten ? "1" : "0");
							break;
						}
					}
					vecID.RemoveAt(nRandom);
				}
				MsgSaveManager.save(MsgSaveTag.sTaskDaily, strDailyTaskData);
			}
		}
		else
		{
			// Fields alternate between ID and flag, hence the step of 2, so "7;0;3;1" restores
			// task 7 unclaimed and task 3 claimed. A saved ID that is no longer in the config is
			// skipped, and a non-numeric ID field makes int.Parse throw.
			string[] strTemp = strDailyTaskData.Split(';');
			for (int i = 0; i < strTemp.Length; i += 2)
			{
				int nTaskIndex = int.Parse(strTemp[i]);
				for (int j = 0; j < vecAllDailyVO.Count; j++)
				{
					if (nTaskIndex == vecAllDailyVO[j].nIndex)
					{
						DailyTaskVO dailyVO = new DailyTaskVO();
						dailyVO.m_VO = vecAllDailyVO[j];
						dailyVO.m_nIndex = vecAllDailyVO[j].nIndex;
						dailyVO.m_bGotten = "1" == strTemp[i + 1];
						vecDialyTaskVO.Add(dailyVO);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Grants the reward and rewrites the full pair string from the in-memory list on every claim. It saves only when the
	/// index was found, so an unknown ID leaves the stored data untouched.
	/// </summary>
	public void MarkDailyTaskRwdGotten(int nIndex)
	{
		bool bFound = false;
		string strDailyTaskData = "";
		for (int i = 0; i < vecDialyTaskVO.Count; i++)
		{
			if (nIndex == vecDialyTaskVO[i].m_nIndex)
			{
				bFound = true;
				vecDialyTaskVO[i].m_bGotten = true;
				ItemManager.instance.AddItem((ItemID)vecDialyTaskVO[i].m_VO.nRewardID, vecDialyTaskVO[i].m_VO.nRewardNum);
			}
			// Checking for an empty string writes the separator only before the second and later
			// pairs.
			strDailyTaskData += ("" == strDailyTaskData) ? "" : ";";
			strDailyTaskData += vecDialyTaskVO[i].m_nIndex + ";" + (vecDialyTaskVO[i].m_bGotten ? "1" : "0");
		}

		if (bFound)
			MsgSaveManager.save(MsgSaveTag.sTaskDaily, strDailyTaskData);
	}

	/// <summary>
	/// The show methods in OnEnable read the lists these two calls fill, and Unity runs Awake
	/// first.
	/// </summary>
	public void Awake()
	{
		instance = this;
		initDailyTaskVO();
		initMeritTaskState();
	}

	public void Start () {
	
	}

	/// <summary>
	/// Rebuilds the rows each time the panel is shown. setTaskRwdFocus does nothing if the common
	/// tab is already the current one.
	/// </summary>
	public void OnEnable()
	{
		updateBtnLibaoStatus();
		showCommTask();
		showDailyTask();
		showMeritTask();
	    setTaskRwdFocus(ETaskType.TaskCommon);
	}

	/// <summary>
	/// The pet gift button shows while fewer than 5 pets are owned, and the dad button shows while
	/// the role flag is 0. When only the dad button shows, it moves into the pet button's spot.
	/// </summary>
	public void updateBtnLibaoStatus()
	{
		bool bPetEmpty   = MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) < 5;
		bool bDadUnOwned = MsgSaveManager.getInt(MsgSaveTag.bHasRole3) == 0;

		btnPet.SetActive(bPetEmpty);
		btnDad.SetActive(bDadUnOwned);

		if (!bPetEmpty && bDadUnOwned)
		{
			btnDad.transform.position = btnPet.transform.position;
		}
	}

	/// <summary>
	/// Parses the comma list and logs and skips entries that are not numbers, so "3,x,5" yields [3,
	/// 5]. Old rows are deleted, then one row is made per ID. A row whose ID matches no common
	/// config entry is created but never filled by show.
	/// </summary>
	void showCommTask()
	{
		vecDoneTaskIndex.Clear ();
		strDoneTaskIndex = MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers);

        if (strDoneTaskIndex.Length == 0)
        {
			rewardNoneTip.SetActive(false);
		} 
		else 
		{
			rewardNoneTip.SetActive(false);

			Debug.Log("---completeTaskNumbers is: " + strDoneTaskIndex);

			string[] words = strDoneTaskIndex.Split(',');
			foreach (string word in words)
			{
				try
				{
					int i = int.Parse(word);
					vecDoneTaskIndex.Add(i);
				}
				catch (System.FormatException)
				{
					Debug.Log("Unable to convert " + word);
				}
			}

            mGridCommn.transform.DeleteAllChild();
			for (int i = 0; i < vecDoneTaskIndex.Count; i++) 
			{
				GameObject go = Instantiate (rewardItemUnit) as GameObject;
				go.transform.parent = mGridCommn.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3 (1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridCommn.repositionNow = true;

				List<TaskVO> VecTaskVo = NormalTask.VecCommnTaskVO;
				for (int j = 0; j < VecTaskVo.Count; j++) 
				{
					if (vecDoneTaskIndex [i] == VecTaskVo [j].nIndex) 
					{
						go.GetComponent<RewardUIItem> ().show (VecTaskVo [j]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Unclaimed tasks are placed first and claimed ones last. Item names keep the list index.
	/// updateDailyTask depends on this order.
	/// </summary>
	void showDailyTask()
	{
		rewardNoneTip.SetActive(false);
        
		mGridDaily.transform.DeleteAllChild();

		//inprogress rewards first
		for (int i = 0; i < vecDialyTaskVO.Count; i++)
		{
			if (!vecDialyTaskVO[i].m_bGotten)
			{
				GameObject go = Instantiate(rewardItemUnit) as GameObject;
				go.transform.parent = mGridDaily.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridDaily.repositionNow = true;

				go.GetComponent<RewardUIItem>().show(vecDialyTaskVO[i].m_VO, vecDialyTaskVO[i].m_bGotten);
			}
		}

		//reworded at the last
		for (int i = 0; i < vecDialyTaskVO.Count; i++)
		{
			if (vecDialyTaskVO[i].m_bGotten)
			{
				GameObject go = Instantiate(rewardItemUnit) as GameObject;
				go.transform.parent = mGridDaily.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridDaily.repositionNow = true;

				go.GetComponent<RewardUIItem>().show(vecDialyTaskVO[i].m_VO, vecDialyTaskVO[i].m_bGotten);
			}
		}
	}

	/// <summary>
	/// Three passes: done but unclaimed, then not done, then claimed, so each config entry lands in
	/// exactly one pass. The rows go under mGridCommn after the common rows, and updateMeritTask
	/// counts on that position.
	/// </summary>
	void showMeritTask()
	{
		rewardNoneTip.SetActive(false);

		//Complete but wait to revc
		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (!vecMeritTaskStatus[i] && NormalTask.VecMeritTaskVO[i].IsTargetDone())
			{
				GameObject go = Instantiate(rewardItemUnit) as GameObject;
				go.transform.parent = mGridCommn.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridCommn.repositionNow = true;
				
				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);					
			}
		}

		//InProgress rewards : not complated
		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (!vecMeritTaskStatus[i] && !NormalTask.VecMeritTaskVO[i].IsTargetDone())
			{
				GameObject go = Instantiate(rewardItemUnit) as GameObject;
				go.transform.parent = mGridCommn.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridCommn.repositionNow = true;

				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);
			}
		}

		//reworded at the last
		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (vecMeritTaskStatus[i])
			{
				GameObject go = Instantiate(rewardItemUnit) as GameObject;
				go.transform.parent = mGridCommn.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.transform.localRotation = Quaternion.identity;
				go.name = "Item" + i;

				mGridCommn.repositionNow = true;

				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);
			}
		}
	}

	/// <summary>
	/// Rewrites the existing rows in place in the same two-pass order as showDailyTask, using a
	/// running child index. A task that was just claimed therefore appears in the claimed part. The
	/// grid must hold one child per daily task, or GetChild throws.
	/// </summary>
	public void updateDailyTask()
	{
		int noneIndx = 0;
		for (int i = 0; i < vecDialyTaskVO.Count; i++)
		{
			if (!vecDialyTaskVO[i].m_bGotten)
			{
				GameObject go = mGridDaily.transform.GetChild(noneIndx).gameObject;
				go.GetComponent<RewardUIItem>().show(vecDialyTaskVO[i].m_VO, vecDialyTaskVO[i].m_bGotten);
                ++noneIndx;
			}
		}

		for (int i = 0; i < vecDialyTaskVO.Count; i++)
		{
			if (vecDialyTaskVO[i].m_bGotten)
			{
				GameObject go = mGridDaily.transform.GetChild(noneIndx).gameObject;
				go.GetComponent<RewardUIItem>().show(vecDialyTaskVO[i].m_VO, vecDialyTaskVO[i].m_bGotten);
			    ++noneIndx;
			}
		}
	}

	/// <summary>
	/// Merit rows follow the common rows in mGridCommn, so the child index starts after them. For
	/// example, with 2 common IDs the first merit row is child 2. The three passes match
	/// showMeritTask.
	/// </summary>
	public void updateMeritTask()
	{
		int noneIndx = vecDoneTaskIndex.Count;

		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (!vecMeritTaskStatus[i] && NormalTask.VecMeritTaskVO[i].IsTargetDone())
			{
				GameObject go = mGridCommn.transform.GetChild(noneIndx).gameObject;
				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);
			    ++noneIndx;
			}
		}

		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (!vecMeritTaskStatus[i] && !NormalTask.VecMeritTaskVO[i].IsTargetDone())
			{
				GameObject go = mGridCommn.transform.GetChild(noneIndx).gameObject;
				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);
			    ++noneIndx;
			}
		}

		for (int i = 0; i < NormalTask.VecMeritTaskVO.Count; i++)
		{
			if (vecMeritTaskStatus[i])
			{
				GameObject go = mGridCommn.transform.GetChild(noneIndx).gameObject;
				go.GetComponent<RewardUIItem>().show(NormalTask.VecMeritTaskVO[i], vecMeritTaskStatus[i]);
			    ++noneIndx;
			}
		}
	}

	public void setNoRewardMark()
	{
		rewardNoneTip.active = false;
	}

	/// <summary>
	/// Shows only the grid and foreground area of the chosen tab, and returns early if that tab is
	/// already current.
	/// </summary>
	void setTaskRwdFocus(ETaskType eType)
	{
	    if (curTaskType == eType)
            return;

	    curTaskType = eType;
        
        {
            mGridCommn.gameObject.SetActive(ETaskType.TaskCommon == curTaskType);
            mGridDaily.gameObject.SetActive(ETaskType.TaskDaily == curTaskType);
            mGridMerit.gameObject.SetActive(ETaskType.TaskMerit == curTaskType);
        }

        {
            AreaCommnFore.gameObject.SetActive(ETaskType.TaskCommon == curTaskType);
            AreaDailyFore.gameObject.SetActive(ETaskType.TaskDaily == curTaskType);
            AreaMeritFore.gameObject.SetActive(ETaskType.TaskMerit == curTaskType);            
        }
    }

    void OnClose()
    {
        OnClickClose();
    }

	/// <summary>
	/// If a game-over panel exists, it is told by SendMessage to refresh its task status before
	/// this panel is hidden.
	/// </summary>
	public void OnClickClose()
	{
		if(null != UIManager.instance.GetPanel("GameOverPanel"))
		{
			UIManager.instance.GetPanel("GameOverPanel").SendMessage("updateTaskStatus");
		}
		UIManager.instance.HidePanel(Name,false);
	}

	/// <summary>
	/// Logs the click, plays the gift sound and opens the gift panel with the dad gift type. The
	/// pet and mum handlers differ only in the click tag and the gift type.
	/// </summary>
	public void OnClickLibaoDad()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.clickGiftDad);
		MusicManager.instance.PlayGiftBag();
		UIManager.instance.ShowPanel("GifPanel",0);
		GifUI.instance.showByType(LibaoType.dadLibao,null,0,0,0,0f,0);
	}

	public void OnClickLibaoMum()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.clickGiftMum);
		MusicManager.instance.PlayGiftBag();
		UIManager.instance.ShowPanel("GifPanel",0);
		GifUI.instance.showByType(LibaoType.mumLibao,null,0,0,0,0f,0);
	}

	public void OnClickLibaoPet()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.clickGiftPet);
		MusicManager.instance.PlayGiftBag();
		UIManager.instance.ShowPanel("GifPanel",0);
		GifUI.instance.showByType(LibaoType.petLibao,null,0,0,0,0f,0);
	}

	public void OnClickTaskRwdComm()
	{
	    setTaskRwdFocus(ETaskType.TaskCommon);
    }

	public void OnClickTaskRwdDaily()
	{
	    setTaskRwdFocus(ETaskType.TaskDaily);
    }

	public void OnClickTaskRwdMerit()
	{
	    setTaskRwdFocus(ETaskType.TaskMerit);
    }

    public void OnClickExchange()
    {
        ToyExchangeUI.show(true);
    }
    
	/// <summary>
	/// Destroys the rows under the common grid, which also holds the merit rows. Unity defers
	/// Destroy to the end of the frame.
	/// </summary>
	public void OnDisable()
	{
        foreach (Transform child in mGridCommn.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        mGridCommn.repositionNow = true;
	}
}
