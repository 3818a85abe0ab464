public enum AdventureChallegeType
{
	/// <summary>
	/// Starts at 1, so ChaseRun is 2 and typeEnd is 3, a count bound.
	/// </summary>
	PK_Jack=1,
	ChaseRun,
	typeEnd,
}
public enum AdventurePageType
{
	Challege,
	Activity,
	Reserve,
	/// <summary>
	/// TypeEnd equals the number of page types, 3.
	/// </summary>
	TypeEnd,
}

public enum BuyDiamondType
{
    /// <summary>
    /// Names read as cost then reward, for example 2 diamonds give 20.
    /// </summary>
    Type_2_d20,//2钻石 -> 20东方币
    Type_6_d70,//6 --> 70
    Type_12_d180,//12 --> 180
    Type_d20_shark2,//20东方币 -> 2 鲨鱼
    Type_d20_magnet4,//购买4个磁铁
    Type_d20_shield4,//购买4个盾牌
    Type_30_d600,
}

public enum BuyCoinType
{
    Coin_10000,
    Coin_30000,
    Coin_60000,
}


public enum ConsumePosition
{
    /// <summary>
    /// Explicit values, so new entries need fresh numbers; existing values must stay as they are if
    /// stored or reported.
    /// </summary>
    None = -1,
	UnLock_Role = 1,//解锁角色
    Unlock_Weapon = 2,//解锁武器
	Upgrade_Role = 3,//升级角色
	Upgrade_Weapon = 4,//升级武器
	Buy_Prop = 5,//购买道具
    Buy_Physical=6,//买体力
    Buy_Physical_Forever=7,//买永久体力
    Resurrect=8,//复活花钻石
    Unlock_Level=9,//消耗钻石解锁海域
    OneKey_Role=10,//一键解锁角色
    OneKey_Weapon = 11,//一键解锁武器
    Coin_Shop=12,//金币商店
    Prop_Shop=13,//道具商店
    Game_Run=14,//海域里的使用道具
    Lottery=15,//转盘抽奖
    Level_Star=16,//星级奖励
    Note_Unlock_Role = 17,//活动角色
    Colelct_Weapon = 18,//收集兑换武器
    Game_Level_Resurrect=19,//复活购买
    Quick_MAX_UI=20,//快速提升页面
    Buy_Libao = 21,//活动礼包

    Turn_Card = 22,
}
