// Stand-in for the Joymeng channel SDK (namespaces JoymentSDK, JoySdkClient): reports no channel.
using JoymentSDK;

namespace JoySdkClient { }

namespace JoymentSDK
{
    public class JoymengSDK
    {
        public string chanelId { get { return SdkLog.Log("JoymengManager.joymengSDK.chanelId", ""); } }
        public bool IsCU() { return SdkLog.Log("JoymengManager.joymengSDK.IsCU", false); }
    }
}

public class JoymengManager
{
    public static readonly JoymengManager instance = new JoymengManager();
    public readonly JoymengSDK joymengSDK = new JoymengSDK();
}
