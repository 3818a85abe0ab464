// Shared by the SDK stand-ins in this folder: writes the one log line of each call (no outside SDK of its own).
static class SdkLog
{
    public static void Log(string call) { UnityEngine.Debug.Log("[SDK] " + call); }
    public static T Log<T>(string call, T answer) { Log(call + " -> " + answer); return answer; }
}
