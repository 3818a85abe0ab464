// Stand-in for the publisher's rank server: ranks the scores the game reported to it in this run.
using System;
using System.Collections.Generic;
using AldeniaSdk;

public class RankManager
{
    public static readonly RankManager instance = new RankManager();
    internal static string nickName;
    public AldeniaUserInfo[] rankUsersInfo = new AldeniaUserInfo[0];
    public AldeniaUserInfo mUserInfo = new AldeniaUserInfo();
    public string overTime = "";
    readonly List<int> scores = new List<int>();

    public void HandlePlayerScoreOnGameOver(int score) { SdkLog.Log("RankManager.HandlePlayerScoreOnGameOver " + score); scores.Add(score); }

    // Every reported score is an entry, best first; the player's own entry is the best one.
    public void GetGameRank(Action cb)
    {
        scores.Sort((a, b) => b.CompareTo(a));
        rankUsersInfo = new AldeniaUserInfo[scores.Count];
        for (int i = 0; i < scores.Count; i++)
            rankUsersInfo[i] = new AldeniaUserInfo { rank = i + 1, score = scores[i].ToString(), nickName = nickName };
        mUserInfo = scores.Count > 0 ? rankUsersInfo[0] : new AldeniaUserInfo();
        SdkLog.Log("RankManager.GetGameRank -> " + scores.Count + " entries");
        cb();
    }
}
