/*
 * Drives a new player's run through Play.Do command scripts and checks the text each trailing show
 * returns. In that text, panels appear as bracketed names and labels as name: value lines. Tests
 * also check item stock, saved MsgSaveTag values, the loaded level and Time.timeScale. StartRun
 * and Play.NewPlayer begin every test from fresh saves, with the starting 10 diamonds and no
 * coins. Purchases here meet billing with PaymentManager.payForTests off, so they go unpaid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    // A new player starts a run from the roles screen; the run scene opens the HUD.
    static string StartRun(params string[] more)
    {
        Play.NewPlayer();
        // Extra commands are appended after open GameRunPanel, so they act on the running HUD
        // within the same script.
        return Play.Do(new[] { "click MainPanel StartGame", "wait 2", "click RolesPanel OnClickStartGame", "wait 3", "open GameRunPanel" }.Concat(more).ToArray());
    }


    [Fact]
    public void HudFollowsTheRoundAndSavesAFinishedTask()
    {
        StartRun();
        LTUIInterface.instance.AcquriedToyCardDistance = 100;
        NormalTask.instance.curDuckCount = 20;
        string shown = Play.Do("run 600 0", "click DataController AddPlayerSingleRoundCurrency Coin 150", "click DataController OnPlayerHurt 0",
            "click GameRunPanel ShowRandomMissionAward TresureBox", "click GameRunPanel PlayBingGanAni 1_12_50", "wait 4", "show");
        Assert.Contains("currentCoin: 150", shown);
        Assert.Contains("bxNumLabel: 1", shown);
        // The round total reads 200 while the coin label shows only the 150 added, so the total
        // counts more than those coins.
        Assert.Equal(200, LTUIInterface.instance.GetPlayerSingleRoundCurrency());
        Assert.Equal("xr_kongxin", GameRunUI.instance.Hearts.FindChild("heart1").GetComponent<UISprite>().spriteName);
        Assert.Equal(1, GameRunUI.instance.getCardNumAll());
        // A finished task makes the saved list of completed tasks non-empty; a new player's is
        // empty.
        Play.Do("click GameRunPanel FinishTask", "wait 2");
        Assert.True(NormalTask.instance.getTaskDoneRate() >= 100);
        Assert.NotEqual("", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
    }

    [Fact]
    public void PropsAreUsedFromStockOrOfferedForDiamonds()
    {
        StartRun();
        ItemManager.instance.AddItem(ItemID.Magnet, 2);
        Play.Do("click GameRunPanel OnClickMagnet", "click GameRunPanel OnClickMagnet");
        Assert.Equal(1, Play.Count(ItemID.Magnet));   // the second press falls in the magnet's time
        // The shield offer needs more than the starting 10 diamonds, so confirming it opens the
        // diamond alert instead of buying.
        Assert.Contains("[BuyDiamondAlertView]", Play.Do("click GameRunPanel OnClickShield", "click NoticeLogoUI OnConfirm", "show"));
        Play.Do("click BuyDiamondAlertView OKButtonClick", "click PayConfirmDialog OnConfirm");
        // Billing stays unpaid, so no shield arrives and the 10 diamonds are kept.
        Assert.Equal(0, Play.Count(ItemID.Shield));
        ItemManager.instance.AddItem(ItemID.Diamond, 10);
        // Trace: 10 + 10 = 20 diamonds pay for two shields, leaving 0 diamonds.
        Play.Do("click GameRunPanel OnClickShield", "click NoticeLogoUI OnConfirm");
        Assert.Equal(1, Play.Count(ItemID.Shield));   // two bought, one in use
        Assert.Equal(0, Play.Count(ItemID.Diamond));
        // Once the notice and the purchase are done, the run is back at full speed.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[LevelModelResultTipPanel]", Play.Do("click GameRunPanel OnClickSkill", "show"));   // no pet: the pet is offered
    }

    [Theory]
    [InlineData("click GameRunPanel OnClickPause", "click GamePausePanel OnMenu")]
    [InlineData("open BackMainPanel", "click BackMainPanel OnConfirm")]
    public void LeavingTheRunBanksItsCoins(string open, string leave)
    {
        // The coins are added before the leaving panel opens, so both routes must bank them: 30 in
        // the round becomes 30 in stock, since the player starts with none.
        StartRun("click DataController AddPlayerSingleRoundCurrency Coin 30", open);
        Play.Do(leave, "wait 3");
        Assert.Equal(30, Play.Count(ItemID.Coin));
        Assert.Equal("Menu", Application.loadedLevelName);
        // Each route also undoes any pause, since the pause route stopped time.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTheRunUntilClosed()
    {
        string shown = StartRun("click GameRunPanel OnClickPause", "show");
        Assert.Contains("[GamePausePanel]", shown);
        // While paused, time is stopped and the run state is off; closing the panel restores the
        // run state.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(LTUIInterface.instance.IsGameRunState());
        Assert.DoesNotContain("[GamePausePanel]", Play.Do("click GamePausePanel OnClose", "show"));
        Assert.True(LTUIInterface.instance.IsGameRunState());
    }

    [Fact]
    public void ReviveIsFreeThenDiamondsThenAnUnpaidPurchaseThenGameOver()
    {
        StartRun();
        // key K ends the run. The first revive is free, so the HUD returns and the 10 starting
        // diamonds stay.
        Assert.Contains("[GameRunPanel]", Play.Do("key K", "click ResurrectPanel OnResurrection", "show"));
        Assert.Equal(10, Play.Count(ItemID.Diamond));
        // The second revive spends all 10 diamonds.
        Play.Do("key K", "click ResurrectPanel OnResurrection");
        Assert.Equal(0, Play.Count(ItemID.Diamond));
        // With no diamonds left, reviving asks billing. Unpaid, the resurrect panel stays and the
        // HUD does not come back.
        string shown = Play.Do("key K", "click ResurrectPanel OnResurrection", "click PayConfirmDialog OnConfirm", "show");
        Assert.Contains("[ResurrectPanel]", shown);
        Assert.DoesNotContain("[GameRunPanel]", shown);
        Assert.Contains("TaskStateLabel: 未完成", Play.Do("click ResurrectPanel OnClose", "show"));   // the game over panel, not a blank one
    }

    [Fact]
    public void AReviveItemGoesFirst()
    {
        // The free revive is spent first, then a second death reopens the resurrect panel.
        StartRun("key K", "click ResurrectPanel OnResurrection", "key K");
        ItemManager.instance.AddItem(ItemID.FuHuo, 1);
        // A FuHuo item in stock is taken before any diamonds, so the diamond count stays at 10.
        Play.Do("click ResurrectPanel OnResurrection");
        Assert.Equal(0, Play.Count(ItemID.FuHuo));
        Assert.Equal(10, Play.Count(ItemID.Diamond));
    }

    [Fact]
    public void GameOverShowsAndBanksTheRound()
    {
        StartRun();
        ItemManager.instance.UpgradeItemTo(ItemID.nimakeniba, 3);   // 10% more coins and score
        LTUIInterface.instance.AcquriedToyCardDistance = 100;
        // Trace: 100 coins plus a 10% bonus of 10 plus the box's 200 make 310 in stock after
        // OnClickAgain. The best score saves the plain 500, while the rank score gets the bonus,
        // 550.
        string shown = Play.Do("run 600 500", "click DataController AddPlayerSingleRoundCurrency Coin 100", "click GameRunPanel ShowRandomMissionAward TresureBox",
            "key K", "click ResurrectPanel OnClose", "wait 1", "show");
        Assert.Contains("GoldNumLabel: 100", shown);
        Assert.Contains("GoldAddLabel: +10", shown);
        Assert.Contains("BoxGoldNumLabel: 200", shown);
        Assert.Contains("labelTimeCnt", shown);   // the first box opened, then the reward pack
        Assert.Equal(500, MsgSaveManager.getInt(MsgSaveTag.nScoreHistoryMax));
        RankManager.instance.GetGameRank(() => { });
        Assert.Equal("550", RankManager.instance.mUserInfo.score);
        Play.Do("click GameOverPanel OnClickAgain", "wait 3");
        Assert.Equal(310, Play.Count(ItemID.Coin));
        // The round also gives exactly one debris of the two kinds and one item among ids 201 to
        // 204.
        Assert.Equal(1, Play.Count(ItemID.Debris_Iceman) + Play.Count(ItemID.Debris_Passerby));
        Assert.Equal(1, Enumerable.Range(201, 4).Sum(id => ItemManager.instance.GetItem(id).Count));
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ALowerScoreKeepsTheBest()
    {
        StartRun();
        MsgSaveManager.save(MsgSaveTag.nScoreHistoryMax, 900);
        // This run scores 500, below the saved 900, so the best score stays at 900.
        Play.Do("run 0 500", "key K", "click ResurrectPanel OnClose");
        Assert.Equal(900, MsgSaveManager.getInt(MsgSaveTag.nScoreHistoryMax));
    }

    [Fact]
    public void BossAndChaseStartFromTheirPanelAndFailBackToTheMenu()
    {
        Play.NewPlayer();
        // A new player has 5 Jack fights; starting one leaves 4 saved in nPKBossJackRemain.
        Assert.Contains("PK_JacksTimesLabel: 5", Play.Do("click MainPanel StartGame", "wait 2", "click RolesPanel OnClickAdventure", "show"));
        Play.Do("click PKBossPanel OnClickBtnActivity", "click PKBossPanel OnClickViewWheelPanel", "key Escape", "click PKBossPanel OnClickPKJack", "wait 3", "open GameRunPanel");
        Assert.Equal(GameModel.BossModel, LTUIInterface.instance.gameModel);
        Assert.Equal("Game4", Application.loadedLevelName);
        Assert.Equal(4, MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain));
        // The first press of return only asks for confirmation; the second press, below, actually
        // leaves.
        string shown = Play.Do("open PKBossFailedPanel", "click PKBossFailedPanel Show 1 0", "click PKBossFailedPanel OnClickReturn",
            "wait 2", "show");
        Assert.Contains("确定返回", shown);
        Play.Do("click PKBossFailedPanel OnClickReturn", "wait 3", "click RolesPanel OnClickAdventure", "click PKBossPanel OnClickChaseRun", "wait 3");
        Assert.Equal(GameModel.ChaseModel, LTUIInterface.instance.gameModel);
        Assert.Equal("Game5", Application.loadedLevelName);
    }

    [Fact]
    public void NoticesQueueConfirmAndClose()
    {
        StartRun();
        int calls = 0;
        TipTextUI.Show("a", call: () => calls++);
        TipTextUI.Show("b");
        Assert.Contains("labelTextUp: a", Play.Do("wait 1", "show"));   // each stays 1.5 s and leaves in 1 s
        Assert.Contains("labelTextUp: b", Play.Do("wait 2", "show"));
        Assert.Equal(1, calls);   // a's callback when a has gone, though b was queued
        // Trace: each notice lasts 2.5 s. At 1 s a shows, at 3 s b shows, and at 5.5 s both are
        // gone.
        Assert.DoesNotContain("[TipTextFlyPannel]", Play.Do("wait 2.5", "show"));
        // Two click items are made and item 0 is tapped, which removes it at once. The other
        // leaves on its own within the next 4 s.
        Play.Do("click DataController CreateClickItem 0,0,10 0 3", "click DataController CreateClickItem 0,0,10 1 3", "click DataController TapClickItem 0");
        Assert.Single(ClickItemManager.clickItems);
        Play.Do("wait 4");
        Assert.Empty(ClickItemManager.clickItems);
        // The pet panel slows time while it is open; closing it restores full speed.
        Play.Do("open TestPetPanel", "wait 1");
        Assert.True(Time.timeScale < 1);
        Assert.DoesNotContain("[TestPetPanel]", Play.Do("click TestPetPanel OnClose", "show"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void APropFromARandomMissionIsThatProp()
    {
        // Four mission awards, each followed by a wait. Each must give one magnet, shield or
        // StartRide without spending diamonds.
        StartRun(Enumerable.Repeat(new[] { "click GameRunPanel ShowRandomMissionAward PropItem", "wait 4" }, 4).SelectMany(x => x).ToArray());
        Assert.Equal(4, Play.Count(ItemID.Magnet) + Play.Count(ItemID.Shield) + Play.Count(ItemID.StartRide));
        Assert.Equal(10, Play.Count(ItemID.Diamond));
    }
}
