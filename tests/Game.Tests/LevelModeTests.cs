/*
 * Plays the level mode through Play.Do steps, then checks the shown text, item counts and the
 * saved "complete_message" progress, whose per-level entries are joined by '#'. NewPlayer builds a
 * fresh player, optionally with saved progress, and returns the level list. StartLevel then enters
 * a level from that list. Inside a level the tests drive the run with DataController commands:
 * UpdateGameUI sends a distance or time, and GameDead, GameTimeOver or GameFinish ends the run.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelModeTests
{
    // The main menu's start button named 2 (GameModel.LevelModel): the roles screen's start shows the level list.
    static string Roles()
    {
        return Play.Do("click MainPanel StartGame 2", "wait 3", "click RolesPanel OnClickStartGame", "wait 2", "show");
    }

    // A new player, with saved level progress ("id,open,stars,best" a level) when given.
    static string NewPlayer(string progress = null)
    {
        Play.NewPlayer();
        if (progress != null)
        {
            // The line goes straight into the prefs file as tab-separated key and value, so
            // Play.Start restarts the game to load it; without progress the game is used as
            // NewPlayer left it.
            File.AppendAllText(Path.Combine(Play.Folder, "PlayerPrefs.txt"), "complete_message\t" + progress + "\n");
            Play.Start();
        }
        return Roles();
    }

    // The list's row of the level, then the enter button; the level's scene opens its HUD.
    static string StartLevel(int level, params string[] more)
    {
        // Rows are numbered from 0, so level n is row Item(n-1), while OnClickButton takes the
        // level itself.
        Play.Do("click Item" + (level - 1) + " OnClickButton " + level, "click ModelLevelShowPanel clickEnterGameButton", "wait 3", "open ModelLevelGamePanel");
        return Play.Do(more);
    }


    /// <summary>
    /// Levels 1 and 2 are passed with one star each, level 3 is open with none, and level 4 is
    /// closed.
    /// </summary>
    const string Level3Open = "1,1,1,600#2,1,1,30#3,1,0,0#4,0,0,0";

    [Fact]
    public void ListShowsStarsAndStatesAndARowOpensItsPreview()
    {
        // With level 1 at 2 stars, level 2 open and levels 3 and 4 closed, the rows show done, new
        // goal and not open, and row 0's second star is lit while its third is dark.
        string list = NewPlayer("1,1,2,1100#2,1,0,0#3,0,0,0#4,0,0,0");
        Assert.DoesNotContain("[RolesPanel]", list);
        Assert.Contains("levelState: [299A68]已完成[-]", list);
        Assert.Contains("levelState: [E0401C]新目标[-]", list);
        Assert.Contains("levelState: [777777]未开启[-]", list);
        Assert.Contains("1: 再次挑战", list);
        UISprite[] stars = GameObject.Find("Item0").GetComponent<UI_LevelItem>().stars;
        Assert.Equal(ConstType.LIANG_STAR, stars[1].spriteName);
        Assert.Equal(ConstType.AN_STAR, stars[2].spriteName);
        Assert.Contains("targetLabel: 当前目标：坚持30秒", Play.Do("click Item1 OnClickButton 2", "show"));
    }

    [Fact]
    public void PreviewShowsGoalsAndRewardsAndEnterSpendsStamina()
    {
        // A new player has 100 stamina; entering level 1 takes 5, leaving 95.
        Assert.Contains("physicalPoint: 5", NewPlayer());
        string preview = Play.Do("click Item0 OnClickButton 1", "show");
        Assert.Contains("Target: 1000米", preview);
        Assert.Contains("RewardList: 200金币", preview);
        string hud = StartLevel(1, "show");
        Assert.Equal("Game3", Application.loadedLevelName);
        Assert.Equal(95, Play.Count(ItemID.JSX_item_physical));
        Assert.Contains("target: 当前目标：滑行500米", hud);
    }

    [Theory]
    [InlineData(null, 1, 97, "体力不足，无法进入关卡！")]
    [InlineData(null, 2, 0, "上一关尚未通过，无法进入游戏！")]
    [InlineData("1,1,1,600#2,1,1,30#3,1,1,90#4,0,0,0", 4, 0, "已获得星星数不足，无法开启本关卡！")]
    public void EnterIsRefusedWithItsReason(string progress, int level, int spent, string tip)
    {
        // Row 1: spending 97 leaves 3, under the 5 a level takes. Row 2: level 1 is not passed
        // yet. Row 3: levels 1 to 3 give 3 stars, too few for level 4. Each refusal keeps the
        // preview open and spends nothing.
        NewPlayer(progress);
        ItemManager.instance.UseItem(ItemID.JSX_item_physical, spent);
        string shown = Play.Do("click Item" + (level - 1) + " OnClickButton " + level, "click ModelLevelShowPanel clickEnterGameButton", "show");
        Assert.Contains("[tip] " + tip, shown);
        Assert.Contains("[ModelLevelShowPanel]", shown);
        Assert.Equal(100 - spent, Play.Count(ItemID.JSX_item_physical));
    }

    [Fact]
    public void StaminaComesBackEvery300SecondsAndIsKeptAcrossStarts()
    {
        NewPlayer();
        StartLevel(1, "wait 290"); // about 293 s after the spend (the clock keeps whole seconds)
        // Stamina is still 95 just under 300 s after the spend and 96 once that passes. Across a
        // restart the count survives and 4 or 5 minutes still show as left; another 301 s gives
        // 97.
        Assert.Equal(95, ModelLevelManager.instance.getPhysicalNumber());
        Play.Do("wait 10");
        Assert.Equal(96, ModelLevelManager.instance.getPhysicalNumber());
        Play.Start();
        string list = Roles();
        Assert.Contains("physicalPoint: x96", list);
        Assert.Matches(new Regex("remainTime: [45]:\\d\\d"), list);
        Assert.Contains("physicalPoint: x97", Play.Do("wait 301", "show"));
    }

    [Fact]
    public void BuyingStaminaPaysConfig29Or30OrAsksBillingUnpaid()
    {
        NewPlayer();
        // At full stamina the buy is refused. At 80 with no coins, closing the purchase dialog
        // ends in failure and stamina stays 80. With 2500 coins, one buy spends them all for 10
        // stamina.
        Assert.Contains("[tip] 体力已满，无需购买体力！", Play.Do("click ModelLevelListPanel OnClickBuyPhysicalButton", "click ModelLeveBuyPhysicalPanel clickBuyPhysical", "show"));
        ItemManager.instance.UseItem(ItemID.JSX_item_physical, 20);
        Assert.Contains("[tip] 购买失败！", Play.Do("click ModelLeveBuyPhysicalPanel clickBuyPhysical", "click PayConfirmDialog OnClose", "show"));
        Assert.Equal(80, Play.Count(ItemID.JSX_item_physical));
        ItemManager.instance.AddItem(ItemID.Coin, 2500);
        Assert.Contains("label: 90/100", Play.Do("click ModelLeveBuyPhysicalPanel clickBuyPhysical", "wait 1", "show"));
        Assert.Equal(0, Play.Count(ItemID.Coin));
        // Sets diamonds to exactly 70 whatever the count was; permanent stamina spends all of
        // them, and entering level 1 afterwards leaves stamina at 100.
        ItemManager.instance.AddItem(ItemID.Diamond, 70 - Play.Count(ItemID.Diamond));
        Assert.Contains("remainTime: 永久体力", Play.Do("click ModelLeveBuyPhysicalPanel clickBuyPermanentPhysical", "wait 1", "show"));
        Assert.Equal(0, Play.Count(ItemID.Diamond));
        StartLevel(1);
        Assert.Equal("Game3", Application.loadedLevelName);
        Assert.Equal(100, Play.Count(ItemID.JSX_item_physical));
    }

    [Fact]
    public void ProgressMovesTheBarAndLightsStarsAtTheirThresholds()
    {
        NewPlayer();
        // 600 lights the first star but not the second and puts the bar at about 0.4, which
        // matches 600 of 1500. Then 1500 lights the third star, and 1600 still shows 1500 with 0
        // left to the goal.
        StartLevel(1, "click DataController UpdateGameUI 600", "wait 1");
        UI_ModelLevelGamePanel hud = UI_ModelLevelGamePanel.instance;
        Assert.Equal(ConstType.LIANG_STAR, hud.stars[0].spriteName);
        Assert.Equal(ConstType.HEI_STAR, hud.stars[1].spriteName);
        Assert.InRange(hud.slider.value, 0.3f, 0.4f);
        string shown = Play.Do("click DataController UpdateGameUI 1200", "click DataController UpdateGameUI 1500", "click DataController UpdateGameUI 1600", "show");
        Assert.Equal(ConstType.LIANG_STAR, hud.stars[2].spriteName);
        Assert.Contains("scorePoint: 1500米", shown);
        Assert.Contains("labTargetRemain: 0米", shown);
    }

    [Theory]
    [InlineData(2, "45", "scorePoint: 0分45秒")]
    [InlineData(3, "20.5", "timeLabel: 1分09秒50")]
    public void ProgressCountsByTheLevelsType(int level, string point, string label)
    {
        NewPlayer(Level3Open);
        // Level 2 counts elapsed seconds (45 shows as 0 minutes 45 seconds), while level 3 shows
        // its time with hundredths.
        Assert.Contains(label, StartLevel(level, "click DataController UpdateGameUI " + point, "show"));
    }

    [Fact]
    public void DeathOffersReviveUpgradeOrTheResult()
    {
        NewPlayer();
        // Dying at 300 leaves 200 to the next star, so the first star sits at 500. Continue
        // revives into the level HUD without the run panel. A second death at 600 offers the
        // upgrade panel and the result, and the save keeps 600 with one star and opens level 2.
        string failed = StartLevel(1, "click DataController GameDead 300", "show");
        Assert.Contains("distanceToNextStar: 200", failed);
        string revived = Play.Do("click ModelLevelChanllegeFailedPanel OnClickContinue", "show");
        Assert.DoesNotContain("[ModelLevelChanllegeFailedPanel]", revived);
        Assert.Contains("[ModelLevelGamePanel]", revived);
        Assert.DoesNotContain("[GameRunPanel]", revived);
        Play.Do("click DataController GameDead 600");
        Assert.Contains("[UpgradePanel]", Play.Do("click ModelLevelChanllegeFailedPanel OnClickUpdateButton", "show"));
        Assert.Contains("[ModelLevelResultPanel]", Play.Do("click ModelLevelChanllegeFailedPanel OnCloseFailedPanelAndShowResult", "show"));
        Assert.StartsWith("1,1,1,600#2,1,", PlayerUtils.GetString("complete_message"));
    }

    [Fact]
    public void ResultGivesNewStarsRewardsOnceAndLeavesThroughTheTip()
    {
        NewPlayer();
        // Time over at 1100 gives 300 coins and 10 + 5 diamonds, and saves 2 stars with a best of
        // 1100. The tip's OK asks for a purchase that spends nothing when closed, and closing the
        // tip returns to the roles screen. A replay finished with 0 saves 3 stars and 1500 and
        // adds 5 diamonds but no coins.
        StartLevel(1, "click DataController GameTimeOver 1100", "wait 2");
        Assert.Equal(300, Play.Count(ItemID.Coin));
        Assert.Equal(15, Play.Count(ItemID.Diamond));
        Assert.Equal("1,1,2,1100#2,1,0,0#3,0,0,0#4,0,0,0", PlayerUtils.GetString("complete_message"));
        Assert.Contains("[LevelModelResultTipPanel]", Play.Do("click ModelLevelResultPanel showInitPanel", "show"));
        Assert.Contains("[PayConfirmDialog]", Play.Do("click LevelModelResultTipPanel OnOkButton", "show"));
        Play.Do("click PayConfirmDialog OnClose");
        Assert.Equal(15, Play.Count(ItemID.Diamond));
        Assert.Contains("[RolesPanel]", Play.Do("click LevelModelResultTipPanel OnClose", "wait 5", "show"));
        Play.Do("click RolesPanel OnClickStartGame", "wait 2");
        StartLevel(1, "click DataController GameFinish 0", "wait 2");
        Assert.Equal(300, Play.Count(ItemID.Coin));
        Assert.Equal(20, Play.Count(ItemID.Diamond));
        Assert.StartsWith("1,1,3,1500#", PlayerUtils.GetString("complete_message"));
    }

    [Theory]
    [InlineData(85, 1, false)]
    [InlineData(40, 3, true)]
    [InlineData(95, 0, false)]
    public void TimeLimitStarsGoToLowerTimesAndTotalStarsOpenTheNext(int time, int stars, bool opened)
    {
        NewPlayer(Level3Open);
        // Level 3's stars follow its finish time: 85 gives 1, 40 gives 3 and 95 gives none. With
        // one star each on levels 1 and 2, a total of 5 opens level 4, while 3 does not.
        StartLevel(3, "click DataController GameFinish " + time);
        Assert.Equal(stars, ModelLevelCompleteManager.instance.GetStarNum(3));
        Assert.Equal(opened ? 4 : 3, ModelLevelCompleteManager.instance.NextChallengeLevel());
    }

    [Theory]
    [InlineData(2, "GameFinish 0", "click ModelLevelResultPanel showInitPanel", "[BuyItemTipPanel]")]
    [InlineData(2, "GameTimeOver 10", "wait 1", "tipInfoL: 换个厉害的角色再来挑战吧！")]
    [InlineData(3, "GameTimeOver 95", "wait 1", "[LevelModelResultTipPanel]")]
    public void TheLevelsTipRowOffersTheNextStep(int level, string end, string then, string offer)
    {
        NewPlayer(Level3Open);
        Assert.Contains(offer, StartLevel(level, "click DataController " + end, "wait 1", then, "show"));
    }

    [Fact]
    public void BackReturnsToTheRolesAndCurrencyButtonsOpenTheStore()
    {
        NewPlayer();
        // Both currency buttons open the store. Closing it returns to the list, whose back button
        // goes to the roles screen.
        Assert.Contains("[StorePanel]", Play.Do("click ModelLevelListPanel OnClickPurchaseDiamond", "show"));
        Play.Do("click StorePanel OnClose");
        Assert.Contains("[StorePanel]", Play.Do("click ModelLevelListPanel OnClickPurchaseCoin", "show"));
        Play.Do("click StorePanel OnClose");
        string shown = Play.Do("click ModelLevelListPanel OnClickCloseButton", "show");
        Assert.DoesNotContain("[ModelLevelListPanel]", shown);
        Assert.Contains("[RolesPanel]", shown);
    }
}
