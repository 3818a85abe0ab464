// Stand-in for the publisher platform SDK (AldeniaSdk): channel flags, activity pages, mail, service, gift codes, nickname, play logs.
using System;
using UnityEngine;
using AldeniaSdk;

public enum NOTE_FROM { }
public enum NOTE_REASON { }

// The game's side that the platform calls (DataController implements it).
public interface UIInf
{
    void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data);
    void ShowAlertTip(string message);
    void ShowPanel(string panelName, int depth);
    GameObject getPanel(string panelName);
}

public class OnMailCountChangeEvent : GameEvent { public OnMailCountChangeEvent() : base("OnMailCountChangeEvent") { } }

public class AldeniaManager
{
    public static readonly AldeniaManager instance = new AldeniaManager();
    public readonly AldeniaPlatform aldeniaSDK = new AldeniaPlatform();
    public readonly AldeniaLogSender logSender = new AldeniaLogSender();
    internal UIInf uiInf;
    public void RegisterUIInf(UIInf inf) { SdkLog.Log("AldeniaManager.RegisterUIInf " + inf); uiInf = inf; }
}

namespace AldeniaSdk
{
    public class AldeniaUserInfo { public int rank; public string score, nickName; }

    public class AldeniaPlatform
    {
        static T Log<T>(string call, T answer) { return SdkLog.Log("AldeniaManager.aldeniaSDK." + call, answer); }
        static void Log(string call) { SdkLog.Log("AldeniaManager.aldeniaSDK." + call); }
        public bool IsCM() { return Log("IsCM", false); }
        public bool IsCMMM() { return Log("IsCMMM", false); }
        public bool IsCX() { return Log("IsCX", false); }
        public bool IsCU() { return Log("IsCU", false); }
        public bool getIs360Channel() { return Log("getIs360Channel", false); }
        public string getUid() { return Log("getUid", ""); }
        public void RegisterActLogo(UITexture texture, bool show, Action<bool> cb) { Log("RegisterActLogo " + show); }
        public void getPuzzlePieceData(Action<bool> cb) { cb(Log("getPuzzlePieceData", false)); }
        public void JumpIntoGameType(string type) { Log("JumpIntoGameType " + type); }
        public void showInitAd() { Log("showInitAd"); }
        public void showMailDialogT(string type) { Log("showMailDialogT " + type); }
        public int getUnReadMailNum() { return Log("getUnReadMailNum", 0); }
        public bool showActivityPage(bool show) { return Log("showActivityPage " + show, true); }
        public void openKefu() { Log("openKefu"); }
        public void openOldRank(string uid, string page) { Log("openOldRank " + page); }
        // A gift code is refused through the game's UIInf, as the platform answers a wrong code.
        public void getCDKeyData(string code)
        {
            Log("getCDKeyData " + code + " -> refused");
            AldeniaManager.instance.uiInf?.ShowAlertTip("兑换码无效");
        }
        public void UpdateNickName(string name, string extra, Action<bool> cb)
        {
            RankManager.nickName = name;
            cb(Log("UpdateNickName " + name, true));
        }
    }

    public class AldeniaLogSender
    {
        public void SendDebugLog(bool now, int type, string msg) { SdkLog.Log("AldeniaManager.logSender.SendDebugLog type=" + type + " " + msg); }
        public void sendPlayLog(bool result) { SdkLog.Log("AldeniaManager.logSender.sendPlayLog " + result); }
        public void SendCollectInfo(Item item, int type) { SdkLog.Log("AldeniaManager.logSender.SendCollectInfo item=" + item.itemId + " count=" + item.Count + " type=" + type); }
    }
}
