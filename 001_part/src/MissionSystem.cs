using UnityEngine;
using System;
using System.Collections.Generic;
public class ChallengeFailedResultMessage{
	public    int starNumber=0;
	public    int remainNeedToComplete;
	public    int targetPoint;
	public    string spriteName;
	public    string Unit;
	public    UIModeType type;
	public    int gameType;
	public    int time;

	public ChallengeFailedResultMessage(ModelLevelMessage message,int resultNum)
	{
		// TimeLimit levels always get 0 stars here; other modes take the star count from the
		// result through the level's own rule.
		starNumber=message.UILevelType == (int)UIModeType.TimeLimit ? 0 : message.getResultStarNum(resultNum);
		// The star-condition array is indexed by the star count just computed, and the result is
		// subtracted from that entry. With starNumber 1, condition[1] is 500 and the result is
		// 420, so this gives 80.
		remainNeedToComplete=message.getStarCondition()[starNumber]-resultNum;
		targetPoint=resultNum;
		spriteName=message.iconSpriteName;
		Unit=message.Unit;
		type=(UIModeType)message.UILevelType;
		gameType=message.levelType;
		time=message.getLimitTime();
	}

}
/// <summary>
/// 玩家关卡通关信息  关卡id，最好成绩，已获得的星星数
/// 以ID,true/false,starNum,bestScore
/// </summary>
public class ModelLevelCompleteMessage:IComparable
{
	/// <summary>
	/// 关卡ID
	/// </summary>
    private int _levelID;
	/// <summary>
	/// 是否能挑战该关卡
	/// </summary>
    private bool _canChallenge;
	/// <summary>
	/// 已通关获得星星数
	/// </summary>
    private int _starNum;
	/// <summary>
	/// 最好成绩
	/// </summary>
    private int _bestScore;

    public ModelLevelCompleteMessage(int id,bool canChallenge)
    {
        _levelID = id;

        _canChallenge = canChallenge;
    }

    /// <summary>
    /// Read sorts the list with this, ordering by level ID only. Null or a non-message argument
    /// throws ArgumentException.
    /// </summary>
    public int CompareTo(object obj)
    {
        ModelLevelCompleteMessage message = obj as ModelLevelCompleteMessage;

        if (message == null)
            throw new ArgumentException("obj");

        return LevelID.CompareTo(message.LevelID);
    }

    /// <summary>
    /// Writes "id,challenge,stars,best" with challenge as 1 or 0, the format the string constructor
    /// parses. For example, level 3, open, 2 stars, best 150 gives "3,1,2,150". Save joins these
    /// strings with '#'.
    /// </summary>
    public override string ToString()
    {
        int challenge = _canChallenge ? 1 : 0;

        return _levelID + "," + challenge + "," + _starNum + "," + _bestScore;
    }

    public string showMessage()
    {
        return "关卡ID："+_levelID + "\t是否开启："+_canChallenge + "\t已获得星星数："+_starNum + "\t最好成绩："+_bestScore;
    }

    /// <summary>
    /// Expects four comma-separated fields. Only "1" in the second field means the level can be
    /// challenged. A missing or non-numeric field makes Split indexing or int.Parse throw.
    /// </summary>
    public ModelLevelCompleteMessage(string message)
    {
        string[] str = message.Split(',');

        _levelID = int.Parse(str[0]);

        _canChallenge =(str[1]=="1");

        _starNum = int.Parse(str[2]);

        _bestScore = int.Parse(str[3]);

        showMessage();
    }

	public int LevelID{
				set{
					_levelID = value;
				}
				get{
					return _levelID;
				}
			}
			
			public bool CanChallenge{
				set{
					_canChallenge = value;
				}
				get{
					return _canChallenge;
				}
			}
			public int StarNum{
				set{
					_starNum = value;
				}
				get{
					return _starNum;
				}
			}
			
			public int BestScore{
				set{
					_bestScore = value;
				}
				get{
					return _bestScore;
				}
			}
	
}
/// <summary>
/// 玩家关卡通关信息，成绩信息管理类
/// </summary>
public class ModelLevelCompleteManager
{
    private const string COMPLETE_MESSAGE = "complete_message";

    /// <summary>
    /// Read sorts this by level ID, and every lookup uses ID minus one as the index. This relies on
    /// IDs running 1, 2, 3 and so on without gaps.
    /// </summary>
    private List<ModelLevelCompleteMessage> completeMessages;

    private static ModelLevelCompleteManager _instance;
	
	
	/// <summary>
	/// Call this after a level is played; it works on the entry at
	/// ModelLevelManager.instance.CurLevelID - 1.
	/// </summary>
	public void UpdateMessage(int score,int starNum,bool isTimeLimit,bool isOpenNext)
    {
		
        ModelLevelCompleteMessage curLevelMessage = completeMessages[ModelLevelManager.instance.CurLevelID - 1];
        //挑战成绩保留为星星数
        // 最好成绩，根据玩法类型，有些是最高分，有些最短时间。ModelLevelManager 里面有定义
		bool flag ;
		// The star count only ever rises, so replaying a level for fewer stars keeps the old
		// count.
		flag = curLevelMessage.StarNum >= starNum; 
        if (!flag)
		{
		    curLevelMessage.StarNum = starNum;
			
        }
		// On time-limit levels a lower score is better, and a stored 0 counts as "no record yet".
		// For example, with a stored 0, a score of 45 is saved, and a later 50 is not. On other
		// levels a higher score wins.
		flag =(isTimeLimit && (score < curLevelMessage.BestScore || curLevelMessage.BestScore == 0)) ||        
		(!isTimeLimit && score > curLevelMessage.BestScore);
        if (flag)
        {
            curLevelMessage.BestScore = score;
        }
        //是否解锁下一关，
		flag = !isOpenNext || completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge;
        if (!flag)
        {
            ItemManager.instance.AddItem(ItemID.FPoint, 1);
            completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge = true;
        } 
        Save();
    }
	
	/// <summary>
	/// level is 1-based.
	/// </summary>
	public int GetStarNum(int level)
	{
		return completeMessages[level-1].StarNum;
		
	}
	
	/// <summary>
    /// 获取下一个挑战的关卡，用于显示弹出
    /// </summary>
    /// <returns></returns>
    public int NextChallengeLevel()
    {
        for (int i = 0; i < completeMessages.Count; i++)
        {
            if (!completeMessages[i].CanChallenge)  
                return i;
        }

        return completeMessages.Count;
    }
	

	
	/// <summary>
	/// 获取所有通过关卡的星星数
	/// </summary>
	/// <returns></returns>
	public int GetAllStarNumber()
	{
		int count = 0;
		for(int i=0; i<completeMessages.Count;i++)
		{
			count += completeMessages[i].StarNum;
		}
		return count;
	}

	/// <summary>
	/// 初始化玩家关卡数
	/// </summary>
	public void Init()
    {
        Read();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        openLevel();
    }

    public void OnItemCountChangeEvent(object sender,GameEvent evet )
    {
        ItemCountChangeEvent evt = (ItemCountChangeEvent)evet;
        // Only changes to the FPoint count re-run the unlock pass.
        if(evt.itemId==ItemID.FPoint)
         openLevel();
    }

    /// <summary>
    /// Unlocks the first N levels, where N is the current FPoint count. For example, a count of 5
    /// opens levels 1–5. It never locks anything, so levels opened by UpdateMessage stay open.
    /// </summary>
    private void openLevel()
    {
        Item item = ItemManager.instance.GetItem(ItemID.FPoint);
        for (int i = 0; i < completeMessages.Count && i < item.Count; i++)
        {
            completeMessages[i].CanChallenge = true;
        }
    }

    /// <summary>
    /// 读取已保存的关卡信息 
    /// </summary>
    private void Read()
    {
        completeMessages = new List<ModelLevelCompleteMessage>();
        if(PlayerUtils.HasKey(COMPLETE_MESSAGE))
        {		
            string completeMessage = PlayerUtils.GetString(COMPLETE_MESSAGE, "");
            string[] messageArray = completeMessage.Split('#');
            foreach(string s in messageArray)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(s));
            }

            for (int i = completeMessages.Count; i < ModelLevelManager.instance.getLevelNumber(); i++)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(i + 1, false));
            }

        }
		else
			{
				for(int i = 1; i <= ModelLevelManager.instance.getLevelNumber(); i++)
				{
	                ModelLevelCompleteMessage ms;
                    if (i == 1)
                    {
	                 ms = new ModelLevelCompleteMessage(i, true);
                    }
                    else
                    {
                     ms = new ModelLevelCompleteMessage(i, false);
                    }
                    completeMessages.Add(ms);
	                    
				}
	        }
        completeMessages.Sort();

    }
	
	/// <summary>
	/// 关卡的完成情况信息保存
	/// </summary>
	private void Save()
	{
		string s = string.Empty;
		for(int i = 0; i < completeMessages.Count; i++)
		{
			s += completeMessages[i].ToString() + "#";
		}


        s = s.Substring(0, s.Length - 1);
		PlayerUtils.Save(COMPLETE_MESSAGE , s);

    }

    private ModelLevelCompleteManager()
    {
       
        
	}
	
	/// <summary>
	/// Created lazily on first access. Init must still be called before use, because the list is
	/// null until Read runs.
	/// </summary>
	public static ModelLevelCompleteManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ModelLevelCompleteManager();
			}
			return _instance;
		}
	}
	
	

}

/// <summary>
/// Shows one level marker: its number, a light or dark body, its earned stars, and a glow on the
/// level matching NextChallengeLevel.
/// </summary>
class LevelSymbolItem : MonoBehaviour
{
    private ModelLevelSimpleMessage message;
    public SpriteRenderer[] stars;
    public TextMesh num;

    public SkinnedMeshRenderer body;
    public Sprite lightSprite, darkSprite;
    public Material lightBody, darkBody;
    public GameObject guidParticle;

    public void bindMessage(ModelLevelSimpleMessage msg)
    {
        message = msg;

        Flush();
    }

    public void Flush()
    {
        num.text = "" + message.id;
        //方块颜色
        // materials hands out a copy, so the copy is changed and then set back.
        Material[] mats = body.materials;
        for (int i = 0; i < mats.Length; i++)
        {
            if (message.isOpen)
            {
                mats[i] = lightBody;
            }
            else
            {
                mats[i] = darkBody;
                body.material = darkBody;
            }

        }
        body.materials = mats;

        //已获得星星数
        if (message.starNumber > 0)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if(i < message.starNumber)
                {
                    stars[i].sprite = lightSprite;
                }
                else
                {
                    stars[i].sprite = darkSprite;
                }
            }
        }
        else
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            }
        }

        //是否发光
        if (message.id == ModelLevelCompleteManager.instance.NextChallengeLevel())
        {
            guidParticle.SetActive(true);
        }
        else
        {
            guidParticle.SetActive(false);
        }
    }
}
[System.Serializable]
public class ModelLevelConfig
{
    public static ModelLevelConfig instance;

    static void Init()
    {	
        FileUtil.loadConfig<ModelLevelConfig>("model_level_config",ref instance,null,false);
    }

    /// <summary>
    /// Loads from "model_level_config" on first call. If loading leaves the instance null, a new
    /// object with the field defaults below is used instead.
    /// </summary>
    public static ModelLevelConfig getInstance()
    {
        if (instance == null)
        {
            Init();
            if (instance == null)
            {
                instance = new ModelLevelConfig();
            }
        }
        return instance;
    }
    public static void CreateDefaultConfig()
    {
        ModelLevelConfig config = new ModelLevelConfig();

        FileUtil.writeConfigToFile<ModelLevelConfig>("model_level_config", config, false);
    }

    public int endLessPayConfigId = 30;//无尽模式恢复体力的花费的价格
    public int physicPayConfigId = 29;//质量模式恢复体力的花费的价格
    public int physicAdd = 10;//质量模式恢复体力的花费的价格对应的加成倍数
}
/// <summary>
/// Virtualised list: a fixed pool of cells is reused as the parent scroll view moves. Each visible
/// row index is handed to the adapter together with the pooled cell that should show it.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class CustomGrid : MonoBehaviour {

    public int m_cellHeight = 60;
    public int m_cellWidth = 700;
    public int startX = 0;
    public GameObject Item;
    public bool fromBottom = false;
    private float m_height;
    float lastY = -1f;
    private int m_maxLine;
    private List<GameObject> m_cellList;
    private CustomScrollView mDrag;
    private Vector3 defaultVec;
    private ListAdapter mAdapter;
    public float yOffset = 0f;
    public int showNum = 4;

    bool locked = false;
    float pauseTime = 0f;
    /// <summary>
    /// Update does nothing until this many seconds have passed.
    /// </summary>
    public void Pause(float time)
    {
        pauseTime = time;
    }
    /// <summary>
    /// Expects a CustomScrollView in a parent object. The pool holds the visible line count plus
    /// two spare lines. For example, a panel height of 300 with a cell height of 60 gives ceil(5) +
    /// 2 = 7 cells. Unused cells are parked ten cell heights up.
    /// </summary>
    void Awake()
    {
        defaultVec = new Vector3(0, m_cellHeight * 10, 0);
        mDrag = NGUITools.FindInParents<CustomScrollView>(gameObject);
        m_height = mDrag.panel.height;
        m_maxLine = Mathf.CeilToInt(m_height / m_cellHeight) + 2;
        m_cellList = new List<GameObject>();
        halfCellHeight = m_cellHeight / 2;
        delayY = m_cellHeight / 2;
        CreateItem();
    }

    public void SetAdapter(ListAdapter adapter)
    {
        mAdapter = adapter;

        Refresh();
    }
    GameObject cell;
    int halfCellHeight;
    int delayY;

    /// <summary>
    /// SetAdapter must be called before the first Update, since mAdapter is read here. Cells are
    /// relaid only when the scroll position changes, or when the adapter is marked dirty.
    /// </summary>
    void Update()
    {
        if (pauseTime > 0)
        {
            pauseTime -= Time.deltaTime;
            return;
        }
        if (mAdapter.getCount() == 0
            || !mAdapter.isInitFinish())
        {
            return;
        }

        if (mDrag.panel != null
            && mDrag.transform.localPosition.y != lastY)
        {
            Validate();
            lastY = mDrag.transform.localPosition.y;
        }

        if (mAdapter.isDirty)
        {
            mAdapter.isDirty = false;
            Refresh();
        }
    }

    /// <summary>
    /// Sets the scroll bounds from the grid's position down count cell heights. For example, 10
    /// rows of 60 span 600 units. It then refreshes the scrollbars and pulls the view back inside
    /// the new bounds.
    /// </summary>
    private void UpdateBounds(int count)
    {
        Vector3 v = new Vector3(-transform.localPosition.x, transform.localPosition.y - count * m_cellHeight, transform.localPosition.z);
        Bounds b = new Bounds(v, Vector3.zero);
        b.Encapsulate(transform.localPosition);
        mDrag.bounds = b;
        mDrag.UpdateScrollbars(true);
        mDrag.RestrictWithinBounds(true);
    }

    public void Refresh()
    {
        Validate();
        UpdateBounds(mAdapter.getCount());
        if (fromBottom && mAdapter.isInitFinish() )
        {
            ScorllToBottom();
        }
    }

    private void Validate()
    {
        Vector3 panelPos = mDrag.panel.transform.localPosition;
        float v = Mathf.Max(panelPos.y, 0);
        // Computes the first visible row. For example, with a panel y of 150, delayY of 30 and
        // cell height of 60, this gives floor(120 / 60) = 2. A panel y below half a cell gives -1,
        // which is clamped to 0 below.
        int index = Mathf.FloorToInt((v - delayY) / m_cellHeight);
        int total = Mathf.Min(mAdapter.getCount(), index + m_maxLine);
        if (!mAdapter.isInitFinish())
        {
            locked = true;
            index = 0;
        }
        else
        {
            locked = false;
        }
        if(index < 0)
        {
            index = 0;
        }
        int j = 0;
        // Row i goes to pooled cell j at y = -i * cellHeight - delayY. Slots past the last row are
        // moved to the parked position rather than deactivated.
        for (int i = index; i < index + m_maxLine; i++, j++)
        {
            cell = m_cellList[j];
            if (i < total)
            {
                cell.gameObject.SetActive(true);
                cell.transform.localPosition = new Vector3(cell.transform.localPosition.x, i * -m_cellHeight - delayY, 0);
                mAdapter.OnItem(i, j, cell);
            }
            else
            {
                cell.transform.localPosition = defaultVec;
            }
        }
    }

    [ContextMenu("ScorllToBottom")]
    public void ScorllToBottom()
    {
        if (mAdapter.getCount() < showNum)
        {
            SpringPanel.Begin(mDrag.gameObject, new Vector3(0f, delayY, 0), 13);
        }
        else
        {
        SpringPanel.Begin(mDrag.gameObject,
            new Vector3(0, (mAdapter.getCount() - showNum +1) * m_cellHeight - yOffset, 0), 13);
        }
    }

    /// <summary>
    /// Only tops the pool up to m_maxLine, so repeated calls do not duplicate cells. New cells
    /// start inactive and parked above the list.
    /// </summary>
    private void CreateItem()
    {
        for (int i = m_cellList.Count; i < m_maxLine; i++)
        {
            GameObject obj = Instantiate(Item) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;
            obj.name = "Item" + i;
			obj.SetActive(false);
            obj.transform.localPosition = new Vector3(startX, m_cellHeight * 10, 0);
            m_cellList.Add(obj);
        }
    }	
}
