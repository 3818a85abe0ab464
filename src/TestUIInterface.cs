using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's side of the UI (UIInterface), which LTUIInterface sets up: it keeps the round's state
/// from the calls it gets and answers from it. The round's coins, debris and boxes are in the run's
/// data (GameDataManager), its distance, score and time in DynamicData, where the panels read them.
/// A round lasts while the game is out of the menu scene: the first call back in the menu ends it.
/// The run's own models (road, boss, pets in the run) are not in this build, so the calls that
/// would animate them do nothing; the calls handed a model play its animation.
/// </summary>
public class TestUIInterface : UIInterface
{
    private const float MagnetTime = 10f, ShieldTime = 10f, RideTime = 5f;   // seconds a prop lasts, before bonuses
    private const int SkillItemBase = 40;   // a skill's item is 40 + its id: the pets' skills 1-5, the drivers' 6-8

    private bool inMenu = true;
    private bool paused, resumeOnReverse, doubleCoin;
    private string startTime = "";
    private Dictionary<PropType, float> propEnds = new Dictionary<PropType, float>();   // game time a prop in use ends
    private Dictionary<int, Item> cost = new Dictionary<int, Item>();

    public int acquiredToyCardDistance { get; set; }
    public Item acquiredToyCard { get; set; }
    public int disCheck { get; set; }
    public bool isPre1000 { get; set; }

    private void Sync()
    {
        bool menu = Application.loadedLevelName == GameConfig.MainSceneName;
        if (menu && !inMenu) NewRound();
        if (!menu && inMenu) startTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        inMenu = menu;
    }

    private void NewRound()
    {
        paused = resumeOnReverse = doubleCoin = false;
        propEnds.Clear();
        cost = new Dictionary<int, Item>();
        GameDataManager.setVal(G_DataType.TempData, 0);
        GameDataManager.setVal((G_DataType)PickUpType.Item, 0);
        GameDataManager.setVal((G_DataType)PickUpType.pickXiangZi, 0);
        DynamicData.RunDistance = DynamicData.RunScore = DynamicData.RunTime = 0;
    }

    private bool Running
    {
        get { Sync(); return !paused && !inMenu; }
    }

    public bool IsGameRunState() { return Running; }
    public bool getIsRowing() { return Running; }

    public bool PauseGame()
    {
        if (!Running) return false;
        paused = true;
        Time.timeScale = 0;
        return true;
    }

    public void ResumeGame()
    {
        Sync();
        paused = false;
        Time.timeScale = 1;
    }

    public void SaveGameStateAndPause() { resumeOnReverse = PauseGame(); }

    public void ReverseGameState()
    {
        if (resumeOnReverse) ResumeGame();
        resumeOnReverse = false;
    }

    public void Resurrection() { ResumeGame(); }

    public int getSingleRoundCoin() { Sync(); return GameDataManager.getVali(G_DataType.TempData); }
    public int getPlayerSingleRoundCurrencyWithoutEncode() { return getSingleRoundCoin(); }

    public void addCoin(int num)
    {
        Sync();
        GameDataManager.addVal(G_DataType.TempData, num);
        MsgSaveManager.save(MsgSaveTag.nTotalCollectCoins, MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) + num);
        GameEventDispatcher.dispatcherEvent("G_CollectionCoinEvent", new GameEvent("G_CollectionCoinEvent"));
    }

    public bool isDoubleCoin() { Sync(); return doubleCoin; }
    public void setDoubleCoin(bool bl) { Sync(); doubleCoin = bl; }

    public int getDistance() { Sync(); return (int)DynamicData.RunDistance; }
    public int getPlayerScore() { Sync(); return (int)DynamicData.RunScore; }
    public string getPlayerRunTime() { Sync(); return LTUIInterface.instance.GetPlayerRunTime(); }
    public string getStartTime() { Sync(); return startTime; }
    public Dictionary<int, Item> costItem() { Sync(); return cost; }

    // A prop runs while the round does: not when paused, nor twice at once. It lasts its time with the
    // role's, pet's and VIP's bonuses.
    public bool UseProp(PropType type, ref float duration)
    {
        if (!Running || InUse(type)) return false;
        float vip = VipPropTimeAdd();
        if (type == PropType.Magnet) duration = MagnetTime * (1f + AdditionManager.instance.GetMagnetTimeAddition() + vip);
        else if (type == PropType.Shield) duration = ShieldTime * (1f + AdditionManager.instance.GetShieldTimeAddition() + vip);
        else duration = RideTime * (1f + vip);
        propEnds[type] = Time.time + duration;
        Spent((int)type);
        return true;
    }

    // A skill takes one of its items, or nothing while a pet is tried out; its cooldown is the pet's.
    public bool UseSkill(int skillId, int skillLevel, ref float duration)
    {
        int itemId = getSkillItemId(skillId);
        if (!Running || !(LTUIInterface.instance.IsTestPet || ItemManager.instance.UseItem(itemId, 1))) return false;
        PetAttribute pet = PetWithSkill(skillId);
        duration = GetSkillCDTime(skillId, pet != null ? pet.m_EvoLevel : skillLevel);
        Spent(itemId);
        return true;
    }

    public int getSkillItemId(int skillId) { return SkillItemBase + skillId; }

    // A driver's skill lasts its skill time; a pet's skill cools down by the pet's evolve level.
    public float GetSkillCDTime(int skillId, int level)
    {
        foreach (DriverAttribute d in DriverManager.ShareDriverManager().m_driverAttributeArr)
        {
            if (d.m_skillId == skillId) return d.GetSkillTime(level);
        }
        PetAttribute pet = PetWithSkill(skillId);
        return pet == null ? 0f : pet.GetSkillCD(level);
    }

    public bool isPowerUpShark() { return InUse(PropType.StartRide); }
    public bool isPowerUpDophin() { return false; }   // nothing gives the dolphin ride
    public int getPowerUpItemNum() { return isPowerUpShark() ? 1 : 0; }
    public int getRideSharkPropNum() { return ItemManager.instance.GetItem(ItemID.StartRide).Count; }
    public int getRideDolphinPropNum() { return 0; }

    public int getPlayerItemDropAdd() { return (int)(AdditionManager.instance.ItemDropAddition() * 100); }   // percent
    public bool isTutorial() { return PlayerPrefs.GetInt("IsTutorial", 1) == 1; }
    public float getLoadAssetPercent() { return 1f; }   // the run loads no assets here
    public bool isAssetLoading() { return false; }
    public string getObstacleName() { return ""; }

    public void playHumanHello(GameObject player) { Sync(); Play(player, "Idle_01"); }
    public void PlayHumanAnima(GameObject player) { Play(player, "Idle_02"); }

    // The run scene's road, role, boss and pets, and its opening film, are not in this build.
    public void setXiaobaiDistance(int distance) { }
    public void addPet() { }
    public void overCg() { }
    public void createRoadAndRole(bool bl) { }
    public void OnRide() { }
    public void PauseBossAnimation() { }
    public void ResumeBossAnimation() { }
    public void PausePlayerAnimation() { }
    public void ResumePlayerAnimation() { }
    public void PlayTurnBackHeadAni() { }
    public void PlayChoiceAnima(int petId) { }
    public void PlayRoleChoiceAnima(int aniId) { }
    public void PlayNeedPetAni() { }
    public void PlayRoleFailAnim() { }

    private bool InUse(PropType type)
    {
        Sync();
        float end;
        return propEnds.TryGetValue(type, out end) && Time.time < end;
    }

    private void Spent(int itemId)
    {
        if (!cost.ContainsKey(itemId)) cost[itemId] = ItemManager.instance.CloneItem(itemId, 0);
        cost[itemId].Count++;
    }

    private static PetAttribute PetWithSkill(int skillId)
    {
        PetManager pm = PetManager.SharedPetManager();
        for (int i = 0; i < pm.m_PetConfigs.m_TotalPetCount; i++)
        {
            if (pm.GetPetAttribute(i).m_Config.m_SkillId == skillId) return pm.GetPetAttribute(i);
        }
        return null;
    }

    private static float VipPropTimeAdd()
    {
        float v;
        return float.TryParse(VipManager.instance.getBuffPropTimeAdd().TrimEnd('%'), out v) ? v / 100f : 0f;
    }

    private static void Play(GameObject model, string clip)
    {
        if (model != null && model.animation != null) model.animation.Play(clip);
    }
}
