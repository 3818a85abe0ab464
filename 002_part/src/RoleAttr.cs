/*
 * Serializable role configuration whose level ids arrive as a comma-separated string, which Init
 * parses into a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoleAttr
{
    #region public property
    public List<int> levelInfoIds;
    public int roleId = 0;
    public int unlockPayConfigId = 0;
    public string levelInfoIdsStr = "";
    public string attr1 = "";
    public string attr2 = "";
    public string attr3 = "";
    public string attr4 = "";
    public string attr5 = "";
    public string skill = "";
    public string prefabName = "";
    #endregion

    #region method
    /// <summary>
    /// Appends each comma-separated entry that int.TryParse accepts and logs an error for each one
    /// it rejects; "3, 4,,x" adds 3 and 4 and logs twice. Null or empty input leaves the list
    /// untouched, and a repeat call appends the ids again.
    /// </summary>
    public void Init()
    {
        if (!string.IsNullOrEmpty(levelInfoIdsStr))
        {
            string[] idStrArr = levelInfoIdsStr.Split(',');
            int count = idStrArr.Length;
            for (int i = 0; i < count; ++i)
            {
                int outPut;
                if (int.TryParse(idStrArr[i], out outPut))
                {
                    levelInfoIds.Add(outPut);
                }
                else
                {
                    Debug.LogError("解析人物等级信息出错");
                }
            }
        }
    } 
    #endregion
}
