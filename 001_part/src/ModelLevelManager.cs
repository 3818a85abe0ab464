/*
 * Runs level mode for one scene object: it loads level definitions, answers level-list and
 * level-info queries, gates entry on stamina and progress, and settles rewards when a game ends.
 * levelMessages stays null until Initialize or LoadConfig runs, so that must come first. The
 * selected level is the 1-based curLevelID, hence every curLevelID - 1 index. Stamina goes through
 * PhysicalSystem, stars and unlocking through ModelLevelCompleteManager, and items through
 * ItemManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModelLevelManager : MonoBehaviour
{
    private static ModelLevelManager _instance;

    private const string FILE_NAME = "ModelLevelData";
    /// <summary>
    /// When set by the Test context-menu entry, enterGame skips the stamina and progress checks but
    /// still spends stamina.
    /// </summary>
    private bool isDebug = false;
    
    private List<ModelLevelMessage> levelMessages;

    [ContextMenu("测试")]
    public void Test()
    {
        isDebug = true;
    }

    [ContextMenu("显示全部关卡")]
    public void ShowAllLevel()
    {
        // Makes the listing cap in getAllLevelMessage at least the level count, so every loaded
        // level is listed.
        OPEN_MORE_LEVEL = levelMessages.Count;
    }

    public void UpdateGameUI(float point)
    {
        if (UI_ModelLevelGamePanel.instance != null)
        {
            UI_ModelLevelGamePanel.instance.changeUIShow(point);
        }
    }

    public void GameDead(float point)
    {
        // The float is truncated, not rounded: 9.7 becomes 9.
        UI_ModelLevelGamePanel.instance.GameDead((int)point);
    }

    public void GameTimeOver(float point)
    {
        UI_ModelLevelGamePanel.instance.GameTimeOver((int)point);
    }

    public void GameFinish(float time)
    {
        UI_ModelLevelGamePanel.instance.GameFinish((int)time);
    }

    public int getLevelNumber()
    {
        return levelMessages.Count;
    }

    public ModelLevelMessage getModelLevelMessage()
    {
        // A curLevelID of 0 or beyond the level count throws.
        return levelMessages[curLevelID - 1];
    }

    public ModelLevelMessage getModelLevelMessage(int level)
    {
        return levelMessages[level - 1];
    }

    public List<ModelLevelSimpleMessage> getAllLevelMessage()
    {
        
        List<ModelLevelSimpleMessage> reMessages = new List<ModelLevelSimpleMessage>();
        
        // Lists up to the next challenge level plus OPEN_MORE_LEVEL more, capped by the level
        // count: next challenge 5 with the default 3 gives levels 1 to 8.
        int n = ModelLevelCompleteManager.instance.NextChallengeLevel() + OPEN_MORE_LEVEL; 
        for (int i = 0; i < levelMessages.Count && i < n ; i++)
        {
            reMessages.Add(new ModelLevelSimpleMessage(levelMessages[i], getLevelStarNumer(i + 1)));
        }
        return reMessages;
    }

    public ModelLevelShowMessage getLevelShowMessage()
    {
        return new ModelLevelShowMessage(levelMessages[curLevelID - 1], getLevelStarNumer(curLevelID), getPlayerVipLevel());
    }

    public ModelLevelGameMessage getModelLevelGameMessage()
    {
        return new ModelLevelGameMessage(levelMessages[curLevelID - 1]);
    }

    public EnterGameResult enterGame()
    {
        if (isDebug)
        {
            PhysicalSystem.instance.costPhysicalPoint(levelMessages[curLevelID - 1].physicalConsumption);
			GameDataManager.setVal(G_DataType.Mission_Level_ID, curLevelID);
            return EnterGameResult.Success;
        }
        else
        {
            // Permanent stamina bypasses the cost check; otherwise the level's cost must not
            // exceed current stamina.
            if (PhysicalSystem.instance.isPermanent() == false && levelMessages[curLevelID - 1].physicalConsumption > getPhysicalNumber())
            {
                Debug.Log("体力不足，进入关卡失败！");
                return EnterGameResult.Lock_Physical;
            }
            // A locked level reports Lock_Star when the previous level already has stars and
            // Last_Level_Not_Complete when it has none.
            if (curLevelID > getNextChanllegeLevel())
            {
                if (getLevelStarNumer(curLevelID - 1) > 0)
                {
                    Debug.Log("星星不足，无法进入！");
                    return EnterGameResult.Lock_Star;
                }
                else
                {
                    Debug.Log("上一关尚未通过，无法进入！");
                    return EnterGameResult.Last_Level_Not_Complete;
                }
            }
            // Stamina is spent only after every check passes.
            PhysicalSystem.instance.costPhysicalPoint(levelMessages[curLevelID - 1].physicalConsumption);
			GameDataManager.setVal(G_DataType.Mission_Level_ID, curLevelID);
            return EnterGameResult.Success;
        }
    }

    public int getNextChanllegeLevel()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    public ChallengeFailedResultMessage challengeFailed(int resultNum)
    {
        return new ChallengeFailedResultMessage(levelMessages[curLevelID - 1], resultNum);
    }

    public bool isChallegeFail(int resultNum)
    {
        // True only when the result earns every star, since the star count is compared with the
        // number of star conditions.
        int starNumOfResult = levelMessages[curLevelID - 1].getResultStarNum(resultNum);
        return starNumOfResult == levelMessages[curLevelID - 1].getStarCondition().Length;
    }

    public GameOverMessage gameOverAndGetReward(int resultNum)
    {
        // Every getLevelStarNumer call below reads the stored stars before UpdateMessage receives
        // this result.
        int starNumOfResult = levelMessages[curLevelID - 1].getResultStarNum(resultNum);

        GameOverMessage reMessage = new GameOverMessage(levelMessages[curLevelID - 1], starNumOfResult, getPlayerVipLevel(),getLevelStarNumer(curLevelID));

        // Zero stars replaces the reward list with an empty one, so nothing is granted.
        if (starNumOfResult == 0)//获得奖励为空
        {
            reMessage.rewardItems = new List<Item>();
        }
        else
        {
            getRewardByItems(reMessage.rewardItems);
    		
            //显著奖励
            //现在给予的显著奖励为往期增加的差额星星的奖励
            if (getLevelStarNumer(curLevelID) == 0)  //之前没有星星
            {
                // The gift package is granted only on a level's first starred result.
                getRewardByItems(levelMessages[curLevelID - 1].getGiftPackageReward());
            }
            // Star rewards go only to newly earned stars: stored 1 and result 3 grant
            // getStarReward()[1] and [2]; a result no better than the stored count grants none.
            for (int i = getLevelStarNumer(curLevelID); i < starNumOfResult; i++)
            {
                getRewardByItems(levelMessages[curLevelID - 1].getStarReward()[i]);
            }
        }

		bool isEndleassMode = (levelMessages[curLevelID - 1].UILevelType == (int)UIModeType.TimeLimit);
		// levelMessages[curLevelID] is the next level's entry (0-based index); the curLevelID <
		// count check keeps it in range for the last level. The total counts this result's new stars.
		bool isUnlockNewLevel = (starNumOfResult > 0 && curLevelID < getLevelNumber() && (getAllStarNumbers() + Mathf.Max(0, starNumOfResult - getLevelStarNumer(curLevelID)) >= levelMessages[curLevelID].open_need_starNum));		
        ModelLevelCompleteManager.instance.UpdateMessage(resultNum, starNumOfResult, isEndleassMode, isUnlockNewLevel);

        return reMessage;
    }

    public void getVIPModelLevelReward()
    {
        // VIP rewards are granted only from VIP level 1 up; getVIPRewardByVIPLevel clamps higher
        // levels to the last group.
        if(getPlayerVipLevel() > 0)
        {
            getRewardByItems(levelMessages[curLevelID - 1].getVIPRewardByVIPLevel(getPlayerVipLevel()));
        }
    }

    public void UpdateVIPFromResultPanle()
    {
        UI_ModelLevelResultPanel.instance.UpdateVIPPanel();
    }

    public int getAllStarNumbers()
    {
        return ModelLevelCompleteManager.instance.GetAllStarNumber();
    }
	
    public int getPhysicalNumber()
    {
        
        return PhysicalSystem.instance.getPhysicalPoint();
    }

    public int getMaxPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalLimit();
    }

    public string getRemainTimeForRecoverPhysicalString()
    {
        // Formats the remaining recovery seconds as minutes:seconds: 125 becomes 2:05.
        return (PhysicalSystem.instance.getPhysicalRecoverRemainTime() / 60).ToString("D1") + ":" + (PhysicalSystem.instance.getPhysicalRecoverRemainTime() % 60).ToString("D2") ;
    }

    public int getRemainTimeForRecoverPhysicalInt()
    {
        return PhysicalSystem.instance.getPhysicalRecoverRemainTime();
    }

    public bool buyPhysical(int point)
    {
        return PhysicalSystem.instance.buyPhysicalByPoint(point);
    }

    public bool buyPermanent()
    {
        return PhysicalSystem.instance.buyPermanent();
    }

    public bool isPermanent()
    {
        return PhysicalSystem.instance.isPermanent();
    }

    
    public void Initialize()
    {
        LoadConfig();
    }

    public void LoadConfig()
    {
        ModelLevelConfig.getInstance();
        List<ModelLevelMessage> tempList = new List<ModelLevelMessage>();

        FileUtil.loadConfig<List<ModelLevelMessage>>(FILE_NAME, ref tempList);
        levelMessages = new List<ModelLevelMessage>();
        foreach (ModelLevelMessage message in tempList)
        {
            // Each entry's encoded reward and condition strings are parsed before use; the list is
            // then sorted by levelID, so list index levelID - 1 matches a level when ids run 1, 2,
            // 3 without gaps.
            message.analyzeData();
            levelMessages.Add(message);
        }
        levelMessages.Sort();
        ModelLevelCompleteManager.instance.Init();
    }
    private int getLevelStarNumer(int level)
    {
        return ModelLevelCompleteManager.instance.GetStarNum(level);
    }

    public void getRewardByItems(List<Item> items)
    {
        foreach (Item item in items)
        {
            Debug.Log("获得物品：" + item.spriteName + "\t" + item.Count + "个。");
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
    }

    public int getPlayerVipLevel()
    {
        return VipManager.instance.getVipLevel();
    }

    public int CurLevelID
    {
        get { return curLevelID; }
        set { curLevelID = value; }
    }
    /// <summary>
    /// 1-based id of the selected level, set by callers through CurLevelID; it stays 0 until then.
    /// </summary>
    private int curLevelID;

    private  ModelLevelManager() { }
    public static ModelLevelManager instance
    {
        get
        {
            // Looks the scene object up and caches it; stays null while no ModelLevelManager is in
            // the scene, so the lookup repeats.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ModelLevelManager>();
            }
            return _instance;
        }
    }

    private int OPEN_MORE_LEVEL = 3;

    void OnDisable()
    {
        // Persists the stamina timer state whenever this object is disabled, which also happens
        // before it is destroyed.
        PhysicalSystem.instance.Save();
    }
}
