// Stand-in for the publisher's device log (DevieceLogManager): logs each step of the start.
public class DevieceLogManager
{
    public static readonly DevieceLogManager instance = new DevieceLogManager();
    public void SendEnterGameStep() { SdkLog.Log("DevieceLogManager.SendEnterGameStep"); }
    public void SendLoadingStart() { SdkLog.Log("DevieceLogManager.SendLoadingStart"); }
    public void SendLoadingFinish() { SdkLog.Log("DevieceLogManager.SendLoadingFinish"); }
    public void SendFinish() { SdkLog.Log("DevieceLogManager.SendFinish"); }
}
