/*
 * Describes one level loaded from config and derives the numbers play needs. The public *_Str
 * fields hold encoded lists; analyzeData must be called once after loading to parse them into the
 * NonSerialized caches that every getter and star calculation reads. Stars are scored against
 * _Star_Condition, where a time-limit level counts lower results as better.
 * ModelLevelSimpleMessage packs a level with its stored star count for the level list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Bundles;


[Serializable]
public class ModelLevelMessage : IComparable
{

    public int levelID;
    public int levelType;
    public int levelTargetID;
    public int UILevelType;
    public string iconSpriteName;
    public string targetDescription;
    public int physicalConsumption;
    public string description;
    public int degree;
    public int open_need_starNum;
    public string Unit;


    public string Star_Condition_Str;
    public string Star_Reward_Str;
    public string Gift_Package_Reward_Str;
    public string level_reward_items_Str;
    public string level_reward_probability_Str;
    public string VIP_Reward_Str;


    public int limitTime;
    public int minNumber;


    //有参考数据，请参考json配置表。
    public string gameTweenIconSprite;

    [NonSerialized]
    private List<Item>[] _Star_Reward;
    [NonSerialized]
    private List<Item> _Gift_Package_Reward;
    [NonSerialized]
    private List<Item>[]  _VIP_Reward;

    //星级条件：停留时长，分数要求，赚钱量等等
    [NonSerialized]
    private int[] _Star_Condition;

    [NonSerialized]
    private Dictionary<Item, int> _Level_Reward;

    [NonSerialized]
    private int numberOfCoundGameOver;

    public void analyzeData()
    {
        // Groups are split on '#', items within a group on ',', and each item is two '_'-separated
        // numbers passed to ItemManager.CloneItem, so "1_5,2_1#3_2" gives a group of two items and
        // a group of one.
        _Star_Reward = ModelLevelUtil.ChangeStringToItemListArray(Star_Reward_Str);
        _VIP_Reward = ModelLevelUtil.ChangeStringToItemListArray(VIP_Reward_Str);
        _Gift_Package_Reward = ModelLevelUtil.ChangeStringToItems(Gift_Package_Reward_Str);


        // Star conditions are '#'-separated integers, one per star.
        string[] temp = Star_Condition_Str.Split('#');
        _Star_Condition = new int[temp.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            _Star_Condition[i] = int.Parse(temp[i]);
        }

        List<Item> items = ModelLevelUtil.ChangeStringToItems(level_reward_items_Str);
        List<int> ints = ModelLevelUtil.ChangeStringToIntList(level_reward_probability_Str);
        _Level_Reward = new Dictionary<Item, int>();
        // Items and probabilities pair by position, so the probability list must be at least as
        // long as the item list; each value is a percent chance used by getLevelCompleteReward.
        for (int i = 0; i < items.Count; i++)
        {
            _Level_Reward.Add(items[i], ints[i]);
        }

        // Time-limit levels finish at minNumber; others at the last star condition.
        numberOfCoundGameOver = UILevelType == (int)UIModeType.TimeLimit ? minNumber : _Star_Condition[_Star_Condition.Length - 1];
    }

    public int getFinishGameNumber()
    {
        return numberOfCoundGameOver;
    }

    public int getLimitTime()
    {
        return limitTime;
    }

    public List<Item> getVIPRewardByVIPLevel(int level)
    {
        // Clamps to the number of VIP groups: with 3 groups, level 5 uses the third; level 0 or
        // below gets an empty list.
        level = (level > _VIP_Reward.Length) ? _VIP_Reward.Length : level;
        return (level <= 0) ? new List<Item>() : _VIP_Reward[level - 1];
    }

    public string getTargetDescription(int starNum)
    {
        // starNum indexes the condition for the next star, clamped to the last: conditions
        // 100#200#300 with 1 star fill every X with 200, and 3 stars fall back to 300.
        starNum = starNum <= 0 ? 0 : starNum >= _Star_Condition.Length ? _Star_Condition.Length - 1 : starNum;
        return targetDescription.Replace("X", _Star_Condition[starNum].ToString());
    }

    public string[] getTargetsDescription()
    {
        string[] targets = new string[_Star_Condition.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            targets[i] = getTargetSimpleMode(_Star_Condition[i]);
        }
        return targets;
    }

    public List<string> getLevelRewardSpriteNames()
    {
        List<string> spriteNames = new List<string>();
        foreach (KeyValuePair<Item, int> pair in _Level_Reward)
        {
            spriteNames.Add(pair.Key.spriteName);
        }
        return spriteNames;
    }

    public int getResultStarNum(int score)
    {
        if (score <= 0)
        {
            return 0;
        }
        else if (UILevelType == (int)UIModeType.TimeLimit)
        {
            // Lower is better here, so from the top star down, the first condition the score does
            // not exceed wins: conditions 30#20#10 and score 15 give 2 stars.
            for (int i = _Star_Condition.Length; i >0; --i)
            {
                if (score <= _Star_Condition[i - 1])
                {
                    return i;
                }
            }
            return 0;
        }
        else
        {
            // Higher is better here: conditions 100#200#300 and score 250 give 2 stars.
            for (int i = _Star_Condition.Length; i > 0; --i)
            {
                if (score >= _Star_Condition[i - 1]) return i;
            }
            return 0;
        }
    }



    public List<Item> getLevelCompleteReward()
    {
        List<Item> items = new List<Item>();
        foreach (KeyValuePair<Item, int> pair in _Level_Reward)
        {
            // Each item is rolled on its own, so any subset may drop.
            if (ModelLevelUtil.Probability(pair.Value))
            {
                items.Add(pair.Key);
            }
        }
        return items;
    }

    private string getTargetSimpleMode(int target)
    {
        return target + Unit;
    }





    public int CompareTo(object obj)
    {
        ModelLevelMessage message = obj as ModelLevelMessage;
        // Orders by levelID for List.Sort; null or any other type throws.
        if (message == null) throw new ArgumentException();
        return levelID.CompareTo(message.levelID);
    }
    

    public List<Item>[] getStarReward()
    {
        // Returns the cached array itself, so changes by a caller alter this level's data.
        return _Star_Reward;
    }

    public List<Item> getGiftPackageReward()
    {
        return _Gift_Package_Reward;
    }

    public Dictionary<Item, int> getLevelReward()
    {
        return _Level_Reward;
    }

    public int[] getStarCondition()
    {
        return _Star_Condition;
    }

    public List<Item>[] getVIPReward()
    {
        return _VIP_Reward;
    }


}

public class ModelLevelSimpleMessage
{
    public int id;
    public string iconSpriteName;
    public int starNumber;
    public string target;
    public int physicalConsumption;
	public List<Item> Gift_Package_Reward;
    public bool isOpen;
    public ModelLevelMessage Full_Message;
    public ModelLevelSimpleMessage(ModelLevelMessage message, int starNum)
    {
        id = message.levelID;
        iconSpriteName = message.iconSpriteName;
        starNumber = starNum;
        target = message.getTargetDescription(starNum);
        physicalConsumption = message.physicalConsumption;
		Gift_Package_Reward = message.getGiftPackageReward();
        Full_Message = message;
        // Open when the level's id is at most the next challenge level.
        isOpen = ModelLevelCompleteManager.instance.NextChallengeLevel() >= this.id;

    }
}
