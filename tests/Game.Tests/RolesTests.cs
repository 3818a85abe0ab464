/*
 * Checks the roles screen: browsing roles and the model on the boat, unlocking a role by
 * fragments, diamonds or billing, level upgrades, the one-step max level, starting each run mode,
 * the boss guide speech, going back, and the screens its buttons open. Each test builds a save
 * from a compact prefs string, boots a new player on it and reaches the screen through Play.Do.
 * Results are read from item counts and levels: roles 100 and 101, diamonds item 1, coins item 2
 * and fragments item 53. GameDataManager values, PlayerPrefs and the start scene's boat anchors
 * are checked as well.
 */
using UnityEngine;
using Xunit;

public class RolesTests
{
    // A new player whose save holds these "key<TAB>value" lines, on the roles screen.
    static string Roles(string prefs = "")
    {
        // Turns "key value;key value" into the tab-and-newline lines of the save file, so
        // "item_count_53 10" becomes "item_count_53" TAB "10".
        Play.NewPlayer(prefs.Replace(' ', '\t').Replace(';', '\n'));
        return Play.Do("click MainPanel StartGame", "wait 2", "show");
    }

    /// <summary>
    /// Roles are items, with Count 1 once owned and Level the role's level.
    /// </summary>
    static Item Role(int id) { return ItemManager.instance.GetItem(id); }

    // The models standing at the boat's anchor.
    static string OnBoat(string pos)
    {
        // Names of the anchor's children, each followed by ";", or "" when the anchor is empty.
        Transform t = GameObject.Find("Start").GetComponent<StartSceneCtrl>().Boat.Find(pos);
        string names = "";
        for (int i = 0; i < t.childCount; i++) names += t.GetChild(i).name + ";";
        return names;
    }

    [Fact]
    public void BrowsingShowsEachRoleAndStandsItOnTheBoat()
    {
        string shown = Roles();
        // A new player starts with 0 coins and 10 diamonds, on role 1 at level 1 with no bonuses.
        Assert.Contains("[RolesPanel]\n  CommCoinNum_Label: 0\n  commDiamondNum_Label: 10\n", shown);
        Assert.Contains("attrSkill_Label: 无额外加成\n  attrRoleLevel: LV.1\n  propLabel: 道具时间+0%\n  jinbiLabel: 金币加成+0%", shown);
        Assert.Equal("Role_1(Clone);", OnBoat("pos1"));
        // Reaching the screen sets the guide to step 1, with the hand on the start button.
        Assert.Equal(1, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.True(RolesUI.instance.handBtnStart.activeSelf);
        shown = Play.Do("click RolesPanel OnClickNextRole", "show");
        // The next role is unowned at LV.0, costs 70 diamonds or 10 fragments, and replaces the
        // first at pos1.
        Assert.Contains("attrSkill_Label: 金币额外加成5%\n  attrRoleDesc: 冬装：金币加成\n  attrRoleLevel: LV.0\n  roleBuyPriceUseMoney: 70\n  roleBuyPriceUseFragment: 0/10", shown);
        Assert.Equal("xr_wenzi_dongzhuang", RolesUI.instance.attrRoleName1.spriteName);
        Assert.Equal("Role_2(Clone);", OnBoat("pos1"));
        // From the second role, two Prevs wrap to the last, whose model stands at pos4 and leaves
        // pos1 empty.
        shown = Play.Do("click RolesPanel OnClickPrevRole", "click RolesPanel OnClickPrevRole", "show");
        Assert.Contains("attrSkill_Label: 分数额外加成10%\n  attrRoleDesc: 勇猛：分数加成\n  attrRoleLevel: LV.0\n  roleBuyPriceUseMoney: 120", shown);
        Assert.Equal("Role_5(Clone);", OnBoat("pos4"));
        Assert.Equal("", OnBoat("pos1"));
    }

    // Fragments first, then diamonds, else a purchase that billing leaves unpaid (first launch adds 10 diamonds).
    [Theory]
    [InlineData("item_count_53 10", "click RolesPanel OnClickBuyRole", 1, 10, 0)]
    [InlineData("item_count_53 9;item_count_1 60", "click RolesPanel OnClickBuyRole", 1, 0, 9)]
    [InlineData("item_count_1 60", "click RolesPanel OnClickStartGame;click LockRoleAlertView OnButtonClick", 1, 0, 0)]
    [InlineData("item_count_1 59", "click RolesPanel OnClickBuyRole;click PayConfirmDialog OnConfirm", 0, 69, 0)]
    public void UnlockingPaysAsThePayConfigSays(string prefs, string clicks, int owned, int diamonds, int fragments)
    {
        // In row 1, 10 fragments buy role 101 and diamonds stay 10. In row 2, 9 fragments are
        // short, so 60 + 10 − 70 = 0 diamonds pay and the fragments stay. In row 3, starting with
        // the locked role asks first, and the alert's button pays the same way. In row 4, 59 + 10
        // = 69 is short of 70, so billing is asked and nothing changes.
        Roles(prefs);
        Play.Do("click RolesPanel OnClickNextRole");
        Play.Do(clicks.Split(';'));
        Assert.Equal(owned, Role(101).Count);
        // Owning a role also sets its level to 1.
        Assert.Equal(owned, Role(101).Level);
        Assert.Equal(diamonds, Role(1).Count);
        Assert.Equal(fragments, Role(53).Count);
        string shown = Play.Do("show");
        Assert.Contains(owned == 1 ? "attrRoleLevel: LV.1" : "attrRoleLevel: LV.0", shown);
        Assert.DoesNotContain("[LockRoleAlertView]", shown);
        Assert.DoesNotContain("[PayConfirmDialog]", shown);
    }

    [Fact]
    public void UpgradeRaisesTheLevelForItsPriceUntilMoneyRunsShort()
    {
        // 11000 coins, with role 100 at level 1.
        Roles("item_count_2 11000");
        Assert.Contains("[UpgradePanel]\n  CurLevel: LV.1\n", Play.Do("click RolesPanel OnClickUpgrade", "show"));
        GameObject hand = UIManager.instance.GetPanel("UpgradePanel").GetComponent<UpgradeUI>().handUpGrade;
        Assert.True(hand.activeSelf); // the player opened it (EUR_USER_DEMAND) below level 2
        // Two upgrades take the role to level 3 for 11000 − 3000 = 8000 coins in all.
        Play.Do("click UpgradePanel OnClickUpgrade", "click UpgradePanel OnClickUpgrade");
        // The hand goes once the player has upgraded.
        Assert.False(hand.activeSelf);
        Assert.Equal(3, Role(100).Level);
        Assert.Equal(3000, Role(2).Count);
        // Level 4 costs 15000, more than the 3000 left, so the pay dialog opens.
        string shown = Play.Do("click UpgradePanel OnClickUpgrade", "show");
        Assert.Contains("CurLevel: LV.3\n  CurAttriJBLabel: 金币加成+10%\n  CurAttriDJLabel: 道具时间+10%\n  NextLevel: LV.4\n", shown);
        Assert.Contains("labPrice: 15000", shown);
        Assert.Contains("[PayConfirmDialog]\n  labMessage: 金币不足，是否立即购买?", shown);
        // Unpaid, so level and coins stay.
        Play.Do("click PayConfirmDialog OnConfirm");
        Assert.Equal(3, Role(100).Level);
        Assert.Equal(3000, Role(2).Count);
        Assert.Contains("attrRoleLevel: LV.3", Play.Do("click UpgradePanel OnClickClose", "show"));
    }

    // Only role 100's first upgrade is free; the top level takes no more.
    [Theory]
    [InlineData("item_count_101 1;item_level_101 1;item_count_2 3000", 2, 0)]
    [InlineData("item_level_100 5;item_count_2 50000", 5, 50000)]
    public void UpgradeRules(string prefs, int level, int coins)
    {
        // In row 1, role 101 at level 1 pays its 3000 for level 2. In row 2, role 100 at level 5
        // cannot go higher and keeps all 50000.
        Roles(prefs);
        if (prefs.Contains("101")) Play.Do("click RolesPanel OnClickNextRole");
        Play.Do("click RolesPanel OnClickUpgrade", "click UpgradePanel OnClickUpgrade");
        Assert.Equal(level, ItemManager.instance.GetItem(prefs.Contains("101") ? 101 : 100).Level);
        Assert.Equal(coins, Role(2).Count);
    }

    [Fact]
    public void MaxLevelPanelShowsTheRolesOwnTopBonuses()
    {
        Roles("item_count_101 1;item_level_101 1");
        // Role 101's top coin bonus is 25%, unlike role 100's 20% below.
        Assert.Contains("maxCoinAttrLabel: 金币加成+25%", Play.Do("click RolesPanel OnClickNextRole", "click RolesPanel OnClickUpgrade",
            "click UpgradePanel OnClickViewMaxInfo", "show"));
    }

    [Fact]
    public void MaxLevelInOneStepIsBoughtThroughBilling()
    {
        Roles();
        Assert.Contains("[OneKeyFullLevelPanel]\n  UpgradeMaxPriceLabel: 12元\n  maxCoinAttrLabel: 金币加成+20%\n  maxPropAttrLabel: 道具时间+20%",
            Play.Do("click RolesPanel OnClickUpgrade", "click UpgradePanel OnClickViewMaxInfo", "show"));
        // Unpaid by default, so the level stays 1.
        Play.Do("click OneKeyFullLevelPanel OnClickUpgradeMax");
        Assert.Equal(1, Role(100).Level);
        PaymentManager.payForTests = true;
        // Paid this time, so the level jumps to 5 and the panel closes.
        try { Play.Do("click OneKeyFullLevelPanel OnClickUpgradeMax"); }
        finally { PaymentManager.payForTests = false; }
        Assert.Equal(5, Role(100).Level);
        string shown = Play.Do("show");
        Assert.DoesNotContain("[OneKeyFullLevelPanel]", shown);
        Assert.Contains("attrRoleLevel: LV.5", shown);
    }

    [Theory]
    [InlineData("OnClickStartGame", GameModel.NormalType, 2, null, null)]
    [InlineData("StartBossGame", GameModel.BossModel, 4, "nPKBossJackRemain", "今日有奖挑战次数还剩\n4次")]
    [InlineData("StartChaseGame", GameModel.ChaseModel, 5, "nChaseRunRemain", "今日有奖追逐次数还剩\n4次")]
    public void StartingARunSetsItsDataAndLoadsItsScene(string start, GameModel mode, int scene, string count, string tip)
    {
        // Role 101 owned at level 2, chosen by one Next before starting.
        Roles("item_count_101 1;item_level_101 2");
        Play.Do("click RolesPanel OnClickNextRole", "click RolesPanel " + start, "wait 2");
        // The normal start loads scene 2, boss 4 and chase 5.
        Assert.Equal(scene, Application.loadedLevel);
        Assert.Equal((int)mode, GameDataManager.getVali(G_DataType.GameModel));
        Assert.Equal(101, GameDataManager.getCurrentRoleId());
        Assert.Equal(2, GameDataManager.getVali((G_DataType)103));
        // -1 means no pet on the boat for this run.
        Assert.Equal(-1, GameDataManager.getVali(G_DataType.nOnBoatPetId));
        // The ride in use is copied into the run data.
        Assert.Equal(RiderManager.getInstance().getUsedRiderID(), GameDataManager.getVali(G_DataType.RiderIndex));
        string shown = Play.Do("show");
        Assert.Contains("[LoadGameScenePanel]", shown);
        Assert.True(UIManager.instance.GetPanel("LoadGameScenePanel").GetComponent<LoadGameSceneUI>().progressBar.value > 0);
        Assert.DoesNotContain("[RolesPanel]", shown);
        // The boss and chase starts leave 4 daily tries in PlayerPrefs and show that count in the
        // loading tip.
        if (count != null) Assert.Equal(4, PlayerPrefs.GetInt(count));
        if (tip != null) Assert.Contains("labelTextDown: " + tip, shown);
    }

    [Fact]
    public void BossStartAfterTheTutorialPlaysTheGuideSpeech()
    {
        Roles("IsTutorial 0");
        Play.Do("click RolesPanel StartBossGame", "wait 3.5");   // the count tip stays 1.5 s after its 0.5 s wait and leaves in 1 s
        Assert.Contains("[DialogBoxPanel]\n  boxContent: 哈哈哈，我是不会被打败的！", Play.Do("show"));
        // The boss guide is running.
        Assert.True(RolesUI.instance.isPKBossGuiding());
        // 10 s later the speech moves to its next line.
        Assert.Contains("boxContent: 别得意太早啦！", Play.Do("wait 10", "show"));
    }

    [Theory]
    [InlineData("click RolesPanel OnClickReturn")]
    [InlineData("key Escape")]
    public void BackReturnsToTheMainMenuWithTheRoleShown(string back)
    {
        Roles("item_count_101 1;item_level_101 1");
        string shown = Play.Do("click RolesPanel OnClickNextRole", back, "wait 1", "show");
        Assert.Contains("[MainPanel]", shown);
        Assert.DoesNotContain("[RolesPanel]", shown);
        // Going back from role 101 keeps it as the main menu's selected role.
        Assert.Equal(101, LTUIInterface.instance.GetSelectedRoleId());
    }

    [Theory]
    [InlineData("OnClickChoosePet", "PetChoosePanel")]
    [InlineData("OnClickChangeRide", "RideChoosePanel")]
    [InlineData("OnClickGoldStore", "StorePanel")]
    [InlineData("OnClickVIP", "VIPShowPanel")]
    [InlineData("OnClickRewards", "RewardPanel")]
    [InlineData("OnClickAdventure", "PKBossPanel")]
    public void ButtonsOpenTheirScreens(string button, string panel)
    {
        Roles();
        // Each button opens its panel within a second.
        Assert.Contains("[" + panel + "]", Play.Do("click RolesPanel " + button, "wait 1", "show"));
    }
}
