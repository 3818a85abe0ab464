/*
 * Extension helpers for Unity transforms and strings: clearing children, asking an NGUI grid to
 * reposition, parsing integers, and filling a parent with one prefab instance per item. The fill
 * helpers only instantiate and parent, and positioning can then be triggered with RefreshUIGrid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class Extensions
{
    /// <summary>
    /// 删除该对象的所有子对象。
    /// </summary>
    /// <param name="t"></param>
    public static void DeleteAllChild(this Transform t)
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and every index is visited.
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject.Destroy(t.GetChild(i).gameObject);
        }
    }


    public static void RefreshUIGrid(this Transform t)
    {
        t.GetComponent<UIGrid>().repositionNow = true;
    }
    //string 扩展方法
    public static int ToInt(this String s)
    {
        return Int32.Parse(s);
    }

    /// <summary>
    /// 将所有物品按照prefab添加到改Transform上。
    /// </summary>
    /// <param name="t"></param>
    /// <param name="prefab"></param>
    /// <param name="items"></param>
    public static void  AddItemToGrid(this Transform t, GameObject prefab, List<Item> items, bool isZero)
    {
        foreach (var item in items)
        {
            GameObject go = (GameObject)MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.GetComponent<UISprite>().spriteName = item.spriteName;
            go.transform.Find("Number").GetComponent<UILabel>().text = "X" + item.Count;
            go.transform.parent = t;
            // Scale is set after parenting so it is local to the grid; with isZero true each copy
            // starts at zero scale.
            go.transform.localScale = isZero ? Vector3.zero : Vector3.one;
        }
    }

    public static void AddItemToGrid(this Transform t, GameObject prefab, List<string> items)
    {
        foreach (var item in items)
        {
            GameObject go = (GameObject)MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.GetComponent<UISprite>().spriteName = item;
            go.transform.parent = t;
            go.transform.localScale = Vector3.one;
        }
    }
}
