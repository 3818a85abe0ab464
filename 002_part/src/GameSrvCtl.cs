/*
 * Static string constants and static helpers that read from or report to the shared AldeniaManager
 * instance. One helper sends a SuperVisor value as an integer debug log, one combines four SDK
 * channel checks, and one feature check returns a constant.
 */
using UnityEngine;


public class GameSrvCtl 
{
    public static string strPetChooseUI_Buy = "PetChooseUI_Buy";
    public static string strPetChooseUI_Egg = "PetChooseUI_Egg";
    public static string strLotteryUI_Buy10 = "EggUI_BuyTen";

    public static string strRoleUI_LiBaoRate = "RoleUI_LiBaoRate";
    public static string strGameRunUI_KaPianRate = "GameRunUI_KaPianRate";
    public static string strUpGradeUI_MaxLevel = "UpGradeUI_MaxLevel";

    public static string strRoleUI_Pet = "RoleUI_Pet";

    public static string strModelLevel_VIP = "ModelLevel_VIP";

    public static string strPetCheckUI_Shop = "PetCheckUI_Shop";

    /// <summary>
    /// Logs at error level so the call shows in filtered logs, then forwards only the enum's
    /// integer value with empty text.
    /// </summary>
    public static void DoSuperViseBtn(SuperVisor btnType)
    {
        Debug.LogError("DoSuperViseBtn __ " + btnType);
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnType, "");
    }

    public static bool is3Special()
    {      
        // True when any of the four SDK checks is true; evaluation stops at the first true one.
        return AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM() || AldeniaManager.instance.aldeniaSDK.IsCX() || AldeniaManager.instance.aldeniaSDK.IsCU();
    }

    public static bool is_1_5_open()
    {
        return true;
    }
}
