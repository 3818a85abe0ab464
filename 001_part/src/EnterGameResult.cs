using System;

[Serializable]
public enum EnterGameResult {
    Success,//成功进入关卡
    Last_Level_Not_Complete,//上一关尚未完成
    Lock_Physical,//锁定只能使用体力进入
    Lock_Star,//锁定只能使用星星进入
}
