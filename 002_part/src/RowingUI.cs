using System.Collections.Generic;
using GameData;
using UnityEngine;
using PetSystem;
using ItemManger;

public enum MusicType
{
    StartGame,  //開始
    ScrollLeft, //左滑
    ScrollRight,//右滑
    Hurt,       //受傷
    GiftBag,    //禮包
    Resurrect,  //復活
    Die,        //結束
    Upgrade,    //升級
    UpgradeMax, //升階
    EnterRainbow,   //進入彩虹橋
}

public enum LibaoType
{
    mumLibao = 1,
    dadLibao = 2,
    petLibao = 3,
    dayLibao = 4,
    rwdLibao = 5,
    /// <summary>
    /// endTag is one past the last pack value, 5, so it can bound a loop that starts at mumLibao.
    /// </summary>
    endTag = 6,
}


/// <summary>
/// Values are fixed by hand and implicit members continue from the previous explicit one, so the
/// groups interleave. Every member must stay unique, and existing values must not change, because
/// they name stored progress.
/// </summary>
public enum MsgSaveTag
{
    // 变量
    nBeg = 1,   // 最小标签
    nCurVersion,    // 游戏当前版本号
    nScoreHistoryMax,   // 游戏历史最高分数
    nPKBossJackRemain,  // 传奇battle boss DK剩余次数
    nChaseRunRemain,    // 追逐模式 剩余次数
    nChaseRunTurnCardNum,   // 追逐模式 翻牌次数
    nDayOfYear,         // 第几日
    nEnterGameTime,     // 进入游戏的时间
    nDeadTime,          // 記錄動物死亡時間
    nResurectTime,      // 自動復活的時間
    nMainUIExistNum,    // 玩家進入MainUI的次數（玩家每玩游戏一次，此變量加一）
    nPetChooseUIMark,   // 标记当前选择的栏位
    nRoleUIGuideStep,   // 角色界面引导阶段
    nOpenEggUIExistNum, // 玩家進入OpenEggUI的次數（玩家打到該界面一次，這個值加1）
    /// <summary>
    /// 16 sits between the previous member, which is 14, and the bool group, which starts at 15.
    /// </summary>
    nPlayerGameCount = 16,   // 玩家遊戲次數，對應每局開始
    nShowRwdNumEveryday = 20,    // 每天顯示獎勵次數
    nPetOwnNum = 22,             // 玩家擁有的寵物數量
    
    // Bool
    bCheckPetUIMark = 15,   // 检查UI是否能跳转到PetUI（在RewardUI中，当玩家拿到礼包后，允许玩家查看宠物）
    bHasPlayGameOverBox = 17,    // 玩家是否已经使用了游戏结束时刻的大礼包
    /// <summary>
    /// This member is 18 and the next is 19, following bHasPlayGameOverBox at 17.
    /// </summary>
    bHasBoughtRwdLibao,     // 玩家是否已经购买了实时礼包
    bHasBoughtMumLibao,     // 玩家是否已经购买了初级礼包
    bIsMute = 23,                // 是否靜音
    /// <summary>
    /// The members from here through bHidePKBossTutorial run from 24 to 32. The next explicit value
    /// is 33.
    /// </summary>
    bHasMaxLevelRole,       // 玩家已经领取满级生物
    bHasRole3,              // 玩家已经领取了role3
    bShowTurnCardUI,        // 是否顯示翻牌UI, 由前端生成商丘传過來（儲存：第几次启动并生成游戏后才显示翻牌）
    bShowedVIPUI,           // 是否已經提醒玩家購買過了VIPUI
    bShowedActivityUI,      // 是否已經提醒玩家購買過了MonthInvestUI
    bTurnedCard,            // 玩家是否已經翻過牌
    bShowedUpGradeHand,     // 是否已經顯示過手型，示意玩家升級
    bGetAllCardOnce,        // 是否已經一次性獲得了所有卡牌
    bHidePKBossTutorial,    // 在傳說對決模式先再次進入Boss教程則重新計數再首次。用來標記玩家已經看過教程了

    // string
	sDateOfEnterGameFirst = 21,	    // 第一次進入遊戲的日期
    sCompleteTaskNumers = 33,        // 玩家當天是否完成對應的任務（每天第一次進過複習會初始化成-1）
    /// <summary>
    /// The task counters continue from 34. Counting on from there, nEnd comes out at 44, so any new
    /// member placed before nEnd moves it.
    /// </summary>
    nTotalDistance,             // 任务
    nTotalDucks,                // 任务
    nTotalCollectCoins,         // 任务
    nTotalCostCoins,            // 任务
    nTotalPKJack,               // 任务
    nTotalPKJackOK,             // 任务
    nTotalChaseRun,             // 任务
    nTotalChaseRunOK,           // 任务
    sTaskDaily,                 // 任务翻牌
    sMeritTaskState,            // 任务功勛
    nEnd,   // 最大标签
}

public enum GameModel
{
    /// <summary>
    /// These members are not declared in numeric order. Code should go by the values, 1 to 5, and
    /// not by the order of declaration.
    /// </summary>
    BossModel = 3,      // 傳說PARTY模式
    ChaseModel = 4,     // 追逐模式
    NormalType = 1,     // 普通模式
    LevelModel = 2,     // 闯萌关模式
    NullModel = 5,
};

public enum GuideTag
{
    TagBegin = 1,
    RoleGuide0_Start = 2,
    RoleGuide1_BtnStartBeg = 3,
    RoleGuide2_BtnStartEnd = 4,
    RoleGuide3_BtnUpGradeBeg = 5,
    RoleGuide4_BtnUpGradeEnd = 6,
    RoleGuide5_BtnChoosePet = 7,
    RoleGuide6_BtnAdventure = 8,
    RoleGuide7_None = 9,
    /// <summary>
    /// The steps run in order from 1 to 10, so comparing values tells whether a step has been
    /// reached.
    /// </summary>
    TagEnded = 10,
}

public enum ECommonTaskType
{
    Distance,
    Coin,
    Duck,
    None,
}

public enum ETaskType
{
    TaskNone = 0,
    TaskCommon = 1,
    TaskDaily = 2,
    TaskMerit = 3,
}

public enum EnterDirection
{
    upRight,
    downRight,
    downleft,
    upLeft,
}

public enum EnterUpgradeUIReason
{
    Normal,
    Level_Model,
    Resurrect,
    EUR_USER_DEMAND = Normal,   // opened by the player, as RolesUI does
}

public enum RandomMissionType
{
    None,
    Xiaobai,
    TresureBox,
    CoinBag,
    PropItem,
    PlayerRank,
    End,
}

public enum TipModel
{
    none,
    buyPet,
    upgradePet,
    buyRole,
    upgradeRole,
    tip,
}

public enum ShowTurnCardType
{
    common,
    victory,
    Login,      //每天第一次登陸可以看得
}

public enum Speakers
{
    Boss,
    BigHead,
}

//游戏内单位类型
public enum CurrencyType
{
    Melon = 0,          //单位：西瓜 --> 普通道具
    Diamond = 1,        //单位：桃子 --> 钻石模式
    Coin = 2,           //单位：苹果 --> 金币模式
    /// <summary>
    /// Peach and Apple have the same values as Diamond and Coin. A switch cannot list both names of
    /// a pair as separate cases, and ToString on such a value may give either name.
    /// </summary>
    Peach = 1,
    Apple = 2,
    RMB = 3,
}

public enum RiderResult
{
    LackGold,      //没有足够的金币
    LackDiamond,   //没有足够的钻石
    LackLevel,     //小狗的等级不够
    AlreadyExist,  //已经有这个拍档了
    Error,         //发生其他错误
    WaitForPay,    //等待充值返回
    Success,       //成功
};

public enum Gesture
{
    /// <summary>
    /// Left is 0 and the following members count up from it, which puts None at 6.
    /// </summary>
    Left = 0,		//向左
    Right,		    //向右
    Up,			    //向上
    Down,			//向下
    Click,		    //点击
    ShowTip,	    //提示
    None,	        //无手勢
};

public enum PropType
{
    /// <summary>
    /// These numbers do not match the LotteryType numbers for the same items, where Magnet is 1 and
    /// Shield is 2. Casting between the two enums mixes up items.
    /// </summary>
    Magnet = 20,    //P20
    Shield = 3,     //P3
    StartRide = 21,
    DoubleCoin = 4, //2倍金币
}

public enum LotteryType
{
    //1#鱼干魔法磁铁
    Magnet = 1,

    //2#快艇护盾
    Shield = 2,

    //3#鲨鱼冲浪板
    RideShark = 3,

    //20#金币
    Coin = 20,

    //21#钻石
    Diamond = 21,

    //4#酷儿碎片
    Debris1 = 4,

    //5#艾娃碎片
    Debris2 = 5,

    //6#约翰碎片
    Debris3 = 6,

    //7#雷欧碎片
    Debris4 = 7,

    //8#阿达碎片
    Debris5 = 8,

    //9#皮特碎片
    Debris6 = 9,

    //10#克拉碎片
    Debris7 = 10,

    //11#麦卡碎片
    Debris8 = 11,

    //12#马克碎片
    Debris9 = 12,

    //13#查理碎片
    Debris10 = 13,
}

public interface UIInterface
{
    int getPlayerItemDropAdd();
    bool getIsRowing();
    void setXiaobaiDistance(int distance);
    string getStartTime();
    bool isTutorial();
    void addPet();
    int getDistance();

    bool isDoubleCoin();

    //用于检测用户当前是否正在使用快艇，如若在使用快艇，则不会随机出现小白
    bool isPowerUpShark();

    bool isPowerUpDophin();

    //获取玩家随机道具数量
    int getPowerUpItemNum();

    //获取玩家鲨鱼冲浪道具数量
    int getRideSharkPropNum();

    //获取玩家海豚骑乘道具数量
    int getRideDolphinPropNum();

    //媚娘动画结束
    void overCg();

    string getObstacleName();
    string getPlayerRunTime();
    int getPlayerScore();
    void createRoadAndRole(bool bl);
    void Resurrection();
    float getLoadAssetPercent();
    bool isAssetLoading();
    void PlayHumanAnima(GameObject player);
    void playHumanHello(GameObject player);
    int getSingleRoundCoin();
    int getPlayerSingleRoundCurrencyWithoutEncode();
    void addCoin(int num);
    void setDoubleCoin(bool bl);
    int acquiredToyCardDistance { get; set; }
    Dictionary<int, Item> costItem();
    Item acquiredToyCard { get; set; }
    int disCheck { get; set; }
    bool isPre1000 { get; set; }

    //媚娘搭载动作
    void OnRide();

    //暂停游戏，显示底
    bool PauseGame();

    //转换游戏状态
    void ReverseGameState();

    //记录游戏当前状态，暂停游戏
    void SaveGameStateAndPause();

    //判断游戏当前状态
    bool IsGameRunState();

    //恢复游戏为记录的状态
    void ResumeGame();

    //停止BOSS走路动画
    void PauseBossAnimation();

    //开始BOSS走路动画
    void ResumeBossAnimation();

    //暂停生物和角色走路动画
    void PausePlayerAnimation();

    //恢复生物和角色走路动画
    void ResumePlayerAnimation();

    //抓到宠物
    void PlayTurnBackHeadAni();

    //用道具
    bool UseProp(PropType type, ref float duration);

    //使用技能
    bool UseSkill(int skillId, int skillLevel, ref float duration);

    //孵蛋成功展示领养金蛋的UI表现
    void PlayChoiceAnima(int petId);

    //进化成功解锁角色UI的表现
    void PlayRoleChoiceAnima(int aniId);

    //領養失敗的動畫
    void PlayNeedPetAni();

    /// <summary>
    /// 根据技能Id获得对应道具Id
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    int getSkillItemId(int skillId);

    //获得对应技能的冷却时间
    float GetSkillCDTime(int petid, int evoLevel);

    //游戏失败后，角色倒地不起的动画
    void PlayRoleFailAnim();
}
