/*
 * Collects the UI panel names as string constants so that code can refer to each panel through one
 * shared field. Field names and values do not always match, and the value is what any string
 * comparison sees.
 */
using UnityEngine;

public class PanelNames {

	public const string MainPanel = "MainPanel";							// 主界面。
	public const string ShopPanel = "ShopPanel";							// 商品界面。
	public const string UpgradeMaxPanel = "UpgradeMaxPanel";				// 满级升级界面。
	/// <summary>
	/// GameRun, GamePause, Resurrection, UnlockRole, LoadGameScene and ExitGame leave out the
	/// suffix their values carry, and Resurrection's value also shortens the word to Resurrect.
	/// </summary>
	public const string GameRun = "GameRunPanel";							// 游戏运行界面。
	public const string GamePause = "GamePausePanel";						// 游戏暂停界面。
	public const string Resurrection = "ResurrectPanel"; 					// 游戏复活界面，倒计时结束之后就跳转到GameOver
	public const string GameOver = "GameOverPanel"; 						// 游戏结束界面。
	public const string UnlockRole = "UnlockRolePanel"; 					// 获得角色解锁界面
	public const string AboutPanel = "AboutPanel"; 							// 关于
	public const string HelpPanel = "HelpPanel";							// 帮助
	public const string LoadGameScene = "LoadGameScenePanel";				// 加载游戏场景
	public const string ChargePanel = "ChargePanel";						// 充值道具界面
	public const string ExitGame = "ExitGamePanel";							// 退出面板
	public const string TutorialPanel = "TutorialPanel";					// 引导面板
	public const string SevenDayReward = "SevenDayReward";					// 七日登陆
	public const string BackMainPanel = "BackMainPanel";					// 回归主界面
	public const string UseGamePropsPanel = "UseGamePropsPanel";			// 使用道具界面
	public const string StorePanel = "StorePanel";							// 个人仓库
	public const string RankPanel = "RankPanel";							// 排行榜
	/// <summary>
	/// NoNetworkAlertView, InputCodeView and SevenDayReward carry no Panel suffix in either the
	/// name or the value.
	/// </summary>
	public const string NoNetworkAlertView = "NoNetworkAlertView";			// 没有网络连接
	public const string ExchangePanel = "ExchangePanel";					// 兑换玩具
	public const string ActivityPanel = "ActivityPanel";					// 节日活力
	public const string LotteryPanel = "LotteryPanel";						// 抽奖
	public const string InputCodeView = "InputCodeView";					// 输入手机控制码
	public const string GifPanel = "GifPanel";								// Gif播放控制界面
	public const string SkipCGPanel = "SkipCGPanel";					// 是否跳过CG
	public const string UpdateNicknamePanel = "UpdateNicknamePanel";	// 更新昵称
	/// <summary>
	/// The two BuyDiamondTip constants differ only by the 6 and 12 suffixes, which carry over into
	/// two distinct values.
	/// </summary>
	public const string BuyDiamondTipOnResurrection6 = "BuyDiamondTipOnResurrection6Panel";	// 复活之后去购买钻石
	public const string BuyDiamondTipOnResurrection12 = "BuyDiamondTipOnResurrection12Panel";	// 复活之后去购买钻石
	public const string ToyExchangePanel = "ToyExchangePanel";				// 拾取娃娃兑换金币
	public const string RideChoosePanel = "RideChoosePanel";				// 坐骑与头颅
	public const string LoadingAllPetAssetPanel = "LoadingAllPetAssetPanel";// 加载全部宠物资源
}
