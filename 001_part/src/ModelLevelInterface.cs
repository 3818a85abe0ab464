/// <summary>
/// 与关卡进行数据交互的接口
/// 方法定义依具体业务而定
/// 
/// 注意GameOver保存数据
/// </summary>
public interface ModelLevelInterface {

    /// <summary>
    /// 砖石不足时弹出购买砖石的界面
    /// </summary>
    void PurchaseDiamond();


    /// <summary>
    /// 金钱不足时弹出购买金钱的界面
    /// </summary>
    void PurchaseCoin();


    /// <summary>
    /// 进入关卡请求服务器更新体力等数据
    /// 
    /// 进入修炼等
    /// </summary>
    void EnterModelLevel();


    /// <summary>
    /// 游戏结束请求服务器更新积分，级别等数据
    /// </summary>
    void GameOver();


    /// <summary>
    /// 每次游戏界面显示请求服务器更新人物界面上的数据（体力等）
    /// </summary>
    void UpdatePlayer(bool isFirstTime);

    /// <summary>
    /// 每局游戏开始前更新关卡进度等
    /// </summary>
    void ContinueGame();

    /// <summary>
    /// 没有获得一颗星，服务器上传关卡失败次数
    /// </summary>
    void ChallengeZeroStar();


    /// <summary>
    /// 购买永久体力
    /// </summary>
    void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_B buyResult);

    /// <summary>
    /// 是否可以显示帮助
    /// </summary>
    bool shouldShowHelp();

    /// <summary>
    /// 当进入关卡结算或者失败界面不再关闭场景
    /// </summary>
    void GamePanelOnClose();


    /// <summary>
    /// 发送关卡游戏结束log
    /// </summary>
    void SendGameOverLog(bool result);

    /// <summary>
    /// 异常情况关卡游戏结束 停止背景音乐
    /// </summary>
    void StopBGMWhenModelLevelGameOver();

    /// <summary>
    /// 修改控制器类中currentViewState的状态
    /// </summary>
    void BackModelLevelListAndShow();


    /// <summary>
    /// 一般都是返回场景中的玩家角色的等级，用作于关卡中的一些判定
    /// </summary>
    int getCurRoleLevel();

    /// <summary>
    ///关卡评价语音，弹出评价界面播放，纯显示用的，不要当做程序判定条件用
    /// </summary>
    void PlayGameResultVoice();
}
