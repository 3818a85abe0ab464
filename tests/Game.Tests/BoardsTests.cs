/*
 * Plays the game's board screen and driver upgrade panel through Play.Do steps, then checks the
 * shown text, the saved rider detail and item counts. Every test starts with Play.NewPlayer. Some
 * then write a preference, add items or edit a config and call Play.Start before opening screens.
 * Later Play.Do calls act on whatever screen the earlier ones left open. Going by the expected
 * numbers, Play.Count(1) counts diamonds (a new player holds 10), Play.Count(2) counts coins and
 * Play.Count(20) counts magnets.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BoardsTests
{
    /// <summary>
    /// Boards 2 to 4, unowned at level 1 with no evolve or exp; they follow board 1 so each
    /// assertion can compare the whole saved string.
    /// </summary>
    const string Others = ";2,0,0,1,0;3,0,0,1,0;4,0,0,1,0";

    // The board screen from the main menu, then the clicks, then what it shows.
    static string Boards(params string[] clicks)
    {
        // The clicks go after these opening steps and "show" goes last, so the returned text is
        // the screen once every click has run.
        string[] open = { "click MainPanel StartGame", "wait 2", "click RolesPanel OnClickChangeRide" };
        return Play.Do(open.Concat(clicks).Append("show").ToArray());
    }


    // Board 1 saved as given ("index,count,evolve,level,exp"), with coins and diamonds added to the new player's 10 diamonds.
    static void BoardOne(string detail, int diamonds, int coins)
    {
        Play.NewPlayer();
        // Board 0 stays owned at level 1 ahead of the given board 1; the preference is set before
        // Play.Start so the restarted game begins from it.
        PlayerPrefs.SetString("player_rider_detail", "0,1,0,1,0;" + detail + Others);
        ItemManager.instance.AddItem(ItemID.Diamond, diamonds);
        ItemManager.instance.AddItem(ItemID.Coin, coins);
        Play.Start();
    }

    [Fact]
    public void BoardIsBoughtUsedUpgradedAndKeptAcrossStarts()
    {
        Play.NewPlayer();
        ItemManager.instance.AddItem(ItemID.Diamond, 60);
        ItemManager.instance.AddItem(ItemID.Coin, 4000);
        // With 70 diamonds and 4000 coins in, the two upgrades take board 1 from level 1 to level
        // 2 with 0 exp and use all the coins, and 60 diamonds go, leaving 10.
        string shown = Boards("click RideChoosePanel OnClickNext", "click RideChoosePanel OnClickBuy", "click RideChoosePanel OnClickUse",
            "click RideChoosePanel OnClickUpGrade", "wait 2", "click RideChoosePanel OnClickUpGrade", "wait 2");
        Assert.Contains("RiderName: 闪电", shown);
        Assert.Contains("RiderLevel: Lv.2", shown);
        Assert.Contains("RiderExpNumb: 0 / 1000", shown);
        Assert.Equal(10, Play.Count(1));
        Assert.Equal(0, Play.Count(2));
        // After a restart the saved detail still has board 1 owned at level 2 and in use, and the
        // screen still shows that level.
        Play.Start();
        Assert.Equal("0,1,0,1,0;1,1,0,2,0" + Others, PlayerPrefs.GetString("player_rider_detail"));
        Assert.Equal(1, PlayerPrefs.GetInt("player_rider_using"));
        Assert.Contains("RiderLevel: Lv.2", Boards("click RideChoosePanel OnClickNext"));
    }

    [Theory]
    [InlineData("1,1,0,5,0", "OnClickEvolve", "1,1,1,5,0", 10, 2000, 0)]      // at a stage's cap: evolve for 20 diamonds
    [InlineData("1,1,0,5,0", "OnClickUpGrade", "1,1,0,5,0", 30, 2000, 0)]     // ...but no upgrade before evolving
    [InlineData("1,1,1,5,0", "OnClickUpGrade", "1,1,1,5,1000", 30, 0, 0)]     // 2000 gold: 1000 experience at level 5
    [InlineData("1,1,4,24,4000", "OnClickUpGrade", "1,1,4,25,0", 35, 0, 5)]   // level 25: 5 diamonds and 5 magnets
    [InlineData("1,1,4,25,0", "OnClickUpGrade", "1,1,4,25,0", 30, 2000, 0)]   // nothing past 25
    [InlineData("1,1,4,25,0", "OnClickEvolve", "1,1,4,25,0", 30, 2000, 0)]
    public void UpgradeAndEvolveFollowTheStages(string before, string click, string after, int diamonds, int coins, int magnets)
    {
        // Each row starts at 30 diamonds (10 + 20) and 2000 coins, so an expected 30 and 2000 mean
        // nothing was spent; the wait lets the upgrade finish before the saved string is read.
        BoardOne(before, 20, 2000);
        Boards("click RideChoosePanel OnClickNext", "click RideChoosePanel " + click, "wait 2");
        Assert.Equal("0,1,0,1,0;" + after + Others, PlayerPrefs.GetString("player_rider_detail"));
        Assert.Equal(diamonds, Play.Count(1));
        Assert.Equal(coins, Play.Count(2));
        Assert.Equal(magnets, Play.Count(20));
    }

    [Theory]
    [InlineData("OnClickClose")]
    [InlineData("OnClickNext")]
    [InlineData("OnClickGoldStore")]
    public void TopLevelRewardIsKeptWhenTheUpgradeAnimationIsCutShort(string click)
    {
        // Level 24 with 4000 exp reaches 25 on one upgrade. The other click comes before any wait,
        // yet the reward is still counted: 5 diamonds (30 to 35) and 5 magnets.
        BoardOne("1,1,4,24,4000", 20, 2000);
        Boards("click RideChoosePanel OnClickNext", "click RideChoosePanel OnClickUpGrade", "click RideChoosePanel " + click, "wait 2");
        Assert.Equal(35, Play.Count(1));
        Assert.Equal(5, Play.Count(20));
    }

    [Theory]
    [InlineData("1,0,0,1,0", "OnClickBuy", "钻石不足")]
    [InlineData("1,1,0,1,0", "OnClickUpGrade", "金币不足")]
    [InlineData("1,1,0,5,0", "OnClickEvolve", "钻石不足")]
    public void TooLittleMoneyAsksForAPurchaseThatEndsUnpaid(string detail, string click, string message)
    {
        // Nothing is added to the new player's 10 diamonds. Confirming the purchase dialog must
        // close it without any payment, leaving the saved detail and the 10 diamonds as they were.
        BoardOne(detail, 0, 0);
        Assert.Contains(message, Boards("click RideChoosePanel OnClickNext", "click RideChoosePanel " + click));
        Assert.DoesNotContain("[PayConfirmDialog]", Play.Do("click PayConfirmDialog OnConfirm", "wait 1", "show"));
        Assert.Equal("0,1,0,1,0;" + detail + Others, PlayerPrefs.GetString("player_rider_detail"));
        Assert.Equal(10, Play.Count(1));
    }

    // Board 0 upgraded to level 2 gives its item, driver 930, level 2; then the driver panel.
    static string DriverPanel(int coins)
    {
        // The two board upgrades take the first 4000 coins, so the coins argument is what remains
        // when the driver panel opens.
        ItemManager.instance.AddItem(ItemID.Coin, 4000 + coins);
        Boards("click RideChoosePanel OnClickUpGrade", "wait 2", "click RideChoosePanel OnClickUpGrade", "wait 2", "click RideChoosePanel OnClickClose");
        return Play.Do("open RiderLevelUpPanel", "show");
    }

    [Fact]
    public void DriverIsUpgradedWithCoinsThenToMaxWithDiamonds()
    {
        Play.NewPlayer();
        ItemManager.instance.AddItem(ItemID.Diamond, 140);
        // 5000 coins pay the step to level 3, and the next step costs 10000 with none left. The
        // click then asks for a purchase; after confirming it the level is still 3. Upgrade to max
        // then spends the 150 diamonds (140 + 10) for level 5.
        string panel = DriverPanel(5000);
        Assert.Contains("priceLabel: 5000", panel);
        Assert.Contains("冷却时间9", panel);   // the next level's skill time: skill 6 + level 3
        string shown = Play.Do("click RiderLevelUpPanel OnUpgradeClick", "show");
        Assert.Equal(3, ItemManager.instance.GetItem(930).Level);
        Assert.Contains("priceLabel: 10000", shown);
        Assert.Contains("金币不足", Play.Do("click RiderLevelUpPanel OnUpgradeClick", "show"));
        Play.Do("click PayConfirmDialog OnConfirm", "wait 1");
        Assert.Equal(3, ItemManager.instance.GetItem(930).Level);
        Play.Do("click RiderLevelUpPanel OnUpgradeToMaxClick");
        Assert.Equal(5, ItemManager.instance.GetItem(930).Level);
        Assert.Equal(0, Play.Count(1));
    }

    // Driver 930's item level 0 (a new player) shows as level 1, the board's level 7 as the top level 5.
    [Theory]
    [InlineData(0, "冷却时间7")]
    [InlineData(7, "冷却时间11")]
    public void DriverPanelShowsItsItemLevelWithinItsRange(int level, string skill)
    {
        Play.NewPlayer("item_level_930\t" + level + "\n");
        Assert.Contains(skill, Play.Do("open RiderLevelUpPanel", "show"));
    }

    // The pay config of that id made to cost only money.
    static void MoneyOnly(int payConfigId, float yuan)
    {
        // The lazy .*? stops at the first closing tag after that id, so the whole entry becomes
        // just its id and a money price. No Singleline option is given, so the entry must sit on
        // one line of the XML to match.
        Play.EditConfig("payConfig", xml => Regex.Replace(xml,
            "<PayConfigItem><id>" + payConfigId + "</id>.*?</PayConfigItem>", "<PayConfigItem><id>" + payConfigId + "</id><priceInMoney>" + yuan + "</priceInMoney></PayConfigItem>"));
    }

    [Fact]
    public void DriverStepThatCostsOnlyMoneyShowsYuanAndSpendsNoCoins()
    {
        Play.NewPlayer();
        // The config is edited between NewPlayer and Start, the order every config edit in these
        // tests keeps.
        MoneyOnly(153, 12);
        Play.Start();
        DriverPanel(15000);
        // 15000 coins less 5000 for level 3 leave 10000. The next step now shows 12 yuan, and a
        // second click goes to PaymentManager.StartUpgrade while those 10000 coins stay.
        Assert.Contains("priceLabel: 12元", Play.Do("click RiderLevelUpPanel OnUpgradeClick", "show"));
        Assert.Equal(3, ItemManager.instance.GetItem(930).Level);
        Assert.Contains("PaymentManager.StartUpgrade", Play.Logged("click RiderLevelUpPanel OnUpgradeClick"));
        Assert.Equal(10000, Play.Count(2));
    }

    [Theory]
    [InlineData(0, 40)]    // short of the 150 diamonds: 180 bought, then spent
    [InlineData(30, 10)]   // 30 yuan for the whole upgrade: no diamonds
    public void DriverUpgradeToMaxGoesThroughOncePaid(float yuan, int diamonds)
    {
        Play.NewPlayer();
        if (yuan > 0) MoneyOnly(155, yuan);
        Play.Start();
        DriverPanel(0);
        // This is a static switch; resetting it in finally keeps a failing test from leaving it on
        // for later ones.
        PaymentManager.payForTests = true;
        try
        {
            Play.Do("click RiderLevelUpPanel OnUpgradeToMaxClick");
            if (UIManager.instance.GetPanel("PayConfirmDialog")?.activeSelf == true) Play.Do("click PayConfirmDialog OnConfirm");   // a money price is asked without it
            Play.Do("wait 1");
        }
        finally { PaymentManager.payForTests = false; }
        Assert.DoesNotContain("[PayConfirmDialog]", Play.Do("show"));
        Assert.Equal(5, ItemManager.instance.GetItem(930).Level);
        Assert.Equal(diamonds, Play.Count(1));
    }

    [Theory]
    [InlineData(152, "OnUpgradeClick", 3)]
    [InlineData(155, "OnUpgradeToMaxClick", 5)]
    public void DriverPaysWithFragmentsWhenItsPriceNamesThem(int payConfigId, string click, int level)
    {
        Play.NewPlayer();
        // Inserts a price of 10 fragments of item 1040 right after the pay config's id tag; the
        // player holds exactly those 10.
        Play.EditConfig("payConfig", xml => xml.Replace("<id>" + payConfigId + "</id>",
            "<id>" + payConfigId + "</id><priceInFragment>10</priceInFragment><buyInFragmentId>1040</buyInFragmentId>"));
        ItemManager.instance.AddItem(1040, 10);
        ItemManager.instance.AddItem(ItemID.Diamond, 140);
        Play.Start();
        DriverPanel(5000);
        Play.Do("click RiderLevelUpPanel " + click);
        // Paid wholly in fragments: they drop to 0, while the 5000 coins and the 150 diamonds (140
        // + 10) stay.
        Assert.Equal(level, ItemManager.instance.GetItem(930).Level);
        Assert.Equal(0, Play.Count(1040));
        Assert.Equal(5000, Play.Count(2));
        Assert.Equal(150, Play.Count(1));
    }

    [Fact]
    public void DriverModelComesFromResourcesOrTheAssetServerAndItsDownloadIsCancelled()
    {
        Play.NewPlayer();
        // ${1} writes back the captured text up to the version tag, so for item 931 only the
        // version digit changes from 1 to 2.
        Play.EditConfig("DriverConfigList", xml => Regex.Replace(xml, "(931</m_itemId>.*?<m_modelVersion>)1", "${1}2"));
        Play.Start();
        DriverModelManager models = DriverModelManager.ShareDriverModelManager();
        bool ready = false;
        // 930's model is at hand: CheckModel returns true and has called the callback by the time
        // it returns, while the second prefab slot is still empty.
        Assert.True(models.CheckModel(930, () => ready = true));
        Assert.True(ready);
        Assert.Null(models.DriverPrefabs[1]);
        Assert.Contains("driver2.unity3d  2", Play.Logged("open LoadDriverAssetPanel", "click DataController CheckModel 931"));   // its own model version
        // Once 931 is checked, that slot holds Driver_2 and the loading bar is full.
        Assert.Equal("Driver_2", models.DriverPrefabs[1].name);
        Assert.Equal(1f, UIManager.instance.GetPanel("LoadDriverAssetPanel").GetComponent<LoadDriverAssetUI>().loadingProgress.fillAmount);
        // Closing the loading panel asks to cancel, and while that question is open 932 is not
        // ready. Confirming closes both panels and leaves the third slot empty.
        Assert.Contains("[CancelLoadDriverPanel]", Play.Do("click LoadDriverAssetPanel OnClose", "show"));
        Assert.False(models.CheckModel(932, null));
        string shown = Play.Do("click CancelLoadDriverPanel OnConfirm", "wait 1", "show");
        Assert.DoesNotContain("[LoadDriverAssetPanel]", shown);
        Assert.DoesNotContain("[CancelLoadDriverPanel]", shown);
        Assert.Null(models.DriverPrefabs[2]);
    }
}
