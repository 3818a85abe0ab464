using UnityEngine;
using System;
using System.Collections.Generic;

public class ModelLevelUtil
{

    /// <summary>
    /// 将数字转换为物品集合
    /// Item_id_num,item_id_num
    /// </summary>
    /// <param name="str"></param>
    public static List<Item> ChangeStringToItems(string str)
    {
        List<Item> re = new List<Item>();
        string[] eachItems = str.Split(',');
        foreach(var item in eachItems)
        {
            var temp = item.Split('_');
            Item reItem = ItemManager.instance.CloneItem(int.Parse(temp[0]), int.Parse(temp[1]));
            re.Add(reItem);
        }
        return re;
    }

    /// <summary>
    /// 返回分割的物品集合列表
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static  List<Item>[] ChangeStringToItemListArray(string str)
    {
        List<Item>[] reArray;
        string[] tempStarRewardStrs = str.Split('#');
        reArray = new List<Item>[tempStarRewardStrs.Length];
        for(int i = 0; i < tempStarRewardStrs.Length; i ++)
        {
            reArray[i] = ChangeStringToItems(tempStarRewardStrs[i]);
        }
        return reArray;
    }

    public static List<int> ChangeStringToIntList(string str)
    {
        string[] temp = str.Split(',');
        List<int> reList = new List<int>();
        foreach(var item in temp)
        {
            reList.Add(int.Parse(item));
        }
        return reList;
    }

    public static  bool Probability(int i)
    {
        // True when i >= a roll in 0..99, so 100 always hits and 0 hits 1 time in 100. The engine's
        // one generator, so checks in quick succession roll independently.
        return i >= UnityEngine.Random.Range(0, 100);
    }

    private static DateTime? startTime;
    /// <summary>
    /// Cuts off sub-second ticks so stored times and differences stay whole seconds. The clock is
    /// the start's time plus Time.realtimeSinceStartup, so it runs with the game's own time.
    /// </summary>
    public static DateTime GetNowTime(){
        if (startTime == null) startTime = DateTime.Now.AddSeconds(-Time.realtimeSinceStartup);
        DateTime now = startTime.Value.AddSeconds(Time.realtimeSinceStartup);
        return new DateTime(now.Year,now.Month,now.Day,now.Hour,now.Minute,now.Second);
    }

    /// <summary>
    /// 返回字符串的长度计算，1.0为字体长度，为int值乘size的乘积。
    /// </summary>
    /// <param name="s"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static int countStringLength(string s, int size)
    {
        float reNum = 0;
        foreach (char item in s)
        {
            if (isLetter(item))
            { 
                reNum += 0.7f; 
            }
            else if (char.IsDigit(item))
            {
                reNum += 0.5f;
            }
            else
            {
                reNum = reNum + 1;
            }

        }
        return (int)(reNum * size);
    }

    private static bool isLetter(char c)
    {
        if (c < 'A' || c > 'Z' && c < 'a' || c > 'z') return false;
        return true;
    }
}
