// Stand-in for the publisher's remote settings (ServerData): every setting answers the caller's default, lists are empty.
using System.Collections.Generic;

public static class ServerData
{
    public static int GetIntParam(string key, int def) { return SdkLog.Log("ServerData.GetIntParam " + key, def); }
    public static bool GetBoolParam(string key, bool def) { return SdkLog.Log("ServerData.GetBoolParam " + key, def); }
    public static float[] lotteryProperties { get { SdkLog.Log("ServerData.lotteryProperties -> empty"); return new float[0]; } }
    public static List<string> initAddPages { get { SdkLog.Log("ServerData.initAddPages -> empty"); return new List<string>(); } }
}
