// Stand-in for the publisher's ads/analytics/login SDK (SDKManager): logs each call; exit and rank open the game's own panels through UIInf.
public class SDKManager
{
    public static readonly SDKManager instance = new SDKManager();
    public readonly SdkInstance sdkInstance = new SdkInstance();
}

public class SdkInstance
{
    public void buy(string item, int count, string currency, int price) { SdkLog.Log("SDKManager.buy " + item + " count=" + count + " currency=" + currency + " price=" + price); }
    public void ShowAD() { SdkLog.Log("SDKManager.ShowAD"); }
    public bool ShowInitBanner(bool show) { return SdkLog.Log("SDKManager.ShowInitBanner " + show, false); }
    public void OnGamePause() { SdkLog.Log("SDKManager.OnGamePause"); }
    public void Login() { SdkLog.Log("SDKManager.Login"); }
    public void ExitGame() { SdkLog.Log("SDKManager.ExitGame"); AldeniaManager.instance.uiInf?.ShowPanel("ExitGamePanel", 0); }
    public void ShowRank(string panel) { SdkLog.Log("SDKManager.ShowRank " + panel); AldeniaManager.instance.uiInf?.ShowPanel(panel, 0); }
}
