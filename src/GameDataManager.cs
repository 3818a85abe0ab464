using System.Collections.Generic;

// The data of the current run, in memory: set before and during a run, read by its panels.
public enum G_DataType
{
    AppData = 1,                // -1 run, -2 boss, -3 chase, or a level id
    BOSS_TOTAL_DISTANCE = 2,
    CnverCardNum = 3,
    INVINCIBLE = 4,
    IS_WECHAT = 5,
    MOTION_RESCUE_DEGREE = 6,
    Mission_Level_ID = AppData, // the level mode's level id, which SetTipUI reads as AppData
    PLAYER_RUN_SORCE = 8,
    Random_Card_Num = 9,
    gEquipSealed6 = 10,
    nCurRoundStyle = 11,
    TempData = 12,              // the run's coins, also shown as gLastRunningCoin, counted as MODEL_COIN_NUM
    gLastRunningCoin = TempData,
    MODEL_COIN_NUM = TempData,
    GameModel = 15,             // the game mode
    START_SCENE_MODEL = GameModel,
    BackMenuGameModel = GameModel,
    Model = 101,                // the role of the run; 103 and 104 hold its level
    nOnBoatPetId = 106,         // the pet on the boat
    CURWAR_PETID = nOnBoatPetId,
    RiderIndex = 107,           // the rider in use, 0-based
}

// Pick-up counts of the run, held in the same table at these numbers.
public enum PickUpType
{
    Item = 20,          // debris
    pickXiangZi = 21,   // treasure boxes
}

public enum GameChannel
{
    None = 0,
    GameChannel_360 = 1,
    GameChannel_TencentMM = 2,
    GameChannel_TencentQQ = 3,
}

public class GameDataManager
{
    private static Dictionary<G_DataType, int> vals = new Dictionary<G_DataType, int>();
    private static Dictionary<ItemID, int> costItems = new Dictionary<ItemID, int>();

    public static bool CurrentGaming;

    public static void Initialize()
    {
        vals.Clear();
        costItems.Clear();
        vals[G_DataType.Model] = (int)ItemID.nimakeniba;
        vals[G_DataType.nOnBoatPetId] = -1;
    }

    // encoded: how the value is held, which makes no difference here
    public static int getVali(G_DataType type, bool encoded = true)
    {
        int v;
        vals.TryGetValue(type, out v);
        return v;
    }

    public static float getValf(G_DataType type, bool encoded = true) { return getVali(type); }

    public static int getVali(PickUpType type) { return getVali((G_DataType)type); }

    public static void setVal(G_DataType type, int value) { vals[type] = value; }

    public static void addVal(G_DataType type, int value) { vals[type] = getVali(type) + value; }

    // Items spent during the run.
    public static void addCostItem(ItemID id, int num)
    {
        int v;
        costItems.TryGetValue(id, out v);
        costItems[id] = v + num;
    }

    public static int getCurrentRoleId() { return getVali(G_DataType.Model); }

    public static int getCurrentRiderId() { return (int)ItemID.RIDER_ID_MIN + getVali(G_DataType.RiderIndex); }

    public static GameChannel getCurrentChannel() { return GameChannel.None; }
}
