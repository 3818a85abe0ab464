/*
 * Static helpers for VIP config and daily keys. They turn comma-separated item pairs into items,
 * split '#'-separated text into a list, and give today's local date at midnight.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipHelp
{
	
    public static List<Item> changeStringToItems(string str)
    {
        List<Item> items = new List<Item>();
        string[] str_properties = str.Split(',');
        foreach (string str_property in str_properties)
        {
            // Each entry must be two numbers joined by '_', such as "5_3", which passes 5 and 3 to
            // CloneItem. A missing part or a non-number throws.
            string[] p = str_property.Split('_');
            Item item = ItemManager.instance.CloneItem(int.Parse(p[0]), int.Parse(p[1]));
            items.Add(item);
        }
        return items;
    }

    public static List<string> changeStringToStrings(string str)
    {
        List<string> strs = new List<string>();
        strs.AddRange(str.Split('#'));
        return strs;
    }

    public static System.DateTime getToday()
    {
        System.DateTime now = System.DateTime.Now;
        // The time of day is dropped, so every call on the same local date gives the same Ticks,
        // and that value serves as a per-day key.
        return new System.DateTime(now.Year, now.Month, now.Day);
    }
}
