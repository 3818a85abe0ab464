/*
 * Holds one VIP level's config row. The serialized fields keep the raw strings. analyzeData parses
 * them into the non-serialized fields, which the getters return; until it runs, the lists are
 * null. CompareTo orders rows by level, so sorting a list puts levels in ascending order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VipLevelMessage : System.IComparable
{
    public int level;
    public string name;
    public int price;
    public int time;
    public string Daily_Props_Str;
    public string Act_Attributes_Str;
    public string Show_Attributes_Str;
    public string IconName;
    public string vipNameSpriteName;
    public string adPriceSpriteName;

    /// <summary>
    /// These fields are left out of serialization and are built only by analyzeData.
    /// </summary>
    [System.NonSerialized]
    private List<Item> _Vip_Props;
    [System.NonSerialized]

    private List<string> _Vip_Show_Attrs;
    [System.NonSerialized]
    private string _Coin_Add;
    [System.NonSerialized]
    private string _Score_Add;
    [System.NonSerialized]
    private string _Prop_Time_Add;

    public void analyzeData()
    {
        // New lists are made on every call. The three buff strings are not reset, so a buff type
        // missing from the string keeps its earlier value, or null.
        InitData();
        _Vip_Props = VipHelp.changeStringToItems(Daily_Props_Str);
        _Vip_Show_Attrs = VipHelp.changeStringToStrings(Show_Attributes_Str);
        // Entries look like "type_value" and are separated by commas, with type matching a VipBuff
        // number. For example, "0_10,2_5" sets the coin bonus to "10" and the prop time bonus to
        // "5". Other types are ignored.
        string[] attrs = Act_Attributes_Str.Split(',');
        foreach (string str in attrs)
        {
            string[] p = str.Split('_');
            int type = int.Parse(p[0]);
            string attr = p[1];
            if (type == (int)VipBuff.Coin_Add)
            {
                _Coin_Add = attr;
            }
            else if (type == (int)VipBuff.Classic_Model_Score_Add)
            {
                _Score_Add = attr;
            }
            else if (type == (int)VipBuff.Prop_Time_Add)
            {
                _Prop_Time_Add = attr;
            }
        }
        // A summary of the parsed row is logged each time.
        Debug.Log(showMessage());
    }

    /// <summary>
    /// 测试用显示信息
    /// </summary>
    /// <returns></returns>
    public string showMessage()
    {
        return "VIP等级为：" + level + "级\t名称是：" + name + "\t" + "价格：" + price +
            "\t" + Daily_Props_Str + "\t" + Act_Attributes_Str;
    }

    private void InitData()
    {
        _Vip_Props = new List<Item>();
        _Vip_Show_Attrs = new List<string>();
    }
    public List<Item> getVipProps()
    {
        return _Vip_Props;
    }
    public List<string> getVipShowAttrs()
    {
        return _Vip_Show_Attrs;
    }
    public string getCoinAdd()
    {
        return _Coin_Add;
    }
    public string getScoreAdd()
    {
        return _Score_Add;
    }
    public string getPropTimeAdd()
    {
        return _Prop_Time_Add;
    }

    public int CompareTo(object obj)
    {
        VipLevelMessage temp = obj as VipLevelMessage;
        // Passing null or a different type throws instead of comparing.
        if (temp == null)
            throw new System.ArgumentException("obj is not a VipLevelMessage");
        return this.level.CompareTo(temp.level);
    }
}
