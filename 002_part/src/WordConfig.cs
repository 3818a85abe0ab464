/*
 * Constant display strings: two tip lines for the resurrect screen and sprite names for three
 * in-run item icons.
 */
using UnityEngine;

public class WordConfig
{

    #region 物品相关

    public const string RESURRECTUI_UPGRADE_TIP = "人家需要更厉害的船啦！";    
    public const string RESURRECTUI_RESURRECT_TIP = "动感超人，快救救我！";

    #endregion

    #region 物品道具spriteName

    public const string GAMERUNUI_BINGGANHE_SPRITENAME = "binggan";
    public const string GAMERUNUI_HANBAO_SPRITENAME = "hanbao";
    public const string GAMERUNUI_XUEGAO_SPRITENAME = "xuegao";
    
    #endregion
	
}
