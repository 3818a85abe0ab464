/*
 * Checks the reward screens: task lists and claims, daily task draws, the login card flip, debris
 * and toy exchanges, the lottery wheel, gift packs, the pack countdown, the score rank and gift
 * codes. State is seeded through the save (MsgSaveManager, PlayerPrefs, or an edited config copy
 * followed by Play.Start) or straight into managers and DataController. The Roles and Adventure
 * helpers prefix the commands that reach those screens before the test's own clicks. Results are
 * compared as item counts and saved strings. Billing answers unpaid here, so purchase paths are
 * proved by counts that do not move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RewardsTests
{
    /// <summary>
    /// Goes from the main menu to the roles screen, runs the caller's commands, and returns any
    /// shown text.
    /// </summary>
    static string Roles(params string[] more) { return Play.Do(new[] { "click MainPanel StartGame", "wait 2" }.Concat(more).ToArray()); }
    /// <summary>
    /// Adds the adventure screen on top of the roles screen.
    /// </summary>
    static string Adventure(params string[] more) { return Roles(new[] { "click RolesPanel OnClickAdventure", "wait 1" }.Concat(more).ToArray()); }
    /// <summary>
    /// Saves the last login as yesterday's date in yyyyMMdd followed by "_1_1", so the next login
    /// reward is treated as day two.
    /// </summary>
    static void Yesterday() { PlayerPrefs.SetString("loginDay", DateTime.Now.AddDays(-1).ToString("yyyyMMdd") + "_1_1"); }

    [Fact]
    public void TasksListWithProgressAndAFinishedOneGivesItsRewardOnce()
    {
        Play.NewPlayer();
        // One finished main task, id 1, and 6000 collected coins, above the 5000 target the list
        // shows.
        MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, "1");
        MsgSaveManager.save(MsgSaveTag.nTotalCollectCoins, 6000);
        string shown = Roles("click RolesPanel OnClickRewards", "show");
        Assert.Contains("ContentCommnLabel: 拾取 100个金币。", shown);
        Assert.Contains("RationTextSprite: 6000/5000", shown);
        Assert.Contains("ContentOtherLabel: 累计滑行达到 2000米。", Play.Do("click RewardPanel OnClickTaskRwdDaily", "show"));
        string daily = MsgSaveManager.getString(MsgSaveTag.sTaskDaily);   // the three daily tasks in the order drawn
        // The save holds id;state pairs, so halving the index of id 11 gives its row: for
        // "4;0;11;0;7;0", IndexOf gives 2 and the row is Item1.
        int item = Array.IndexOf(daily.Split(';'), "11") / 2;
        // Claims that daily task, then on the main tab claims row 0 twice and once more after 2 s,
        // and only one of those claims pays.
        Play.Do("click mGridDaily/Item" + item + " OnClickGetRwd", "click RewardPanel OnClickTaskRwdComm",
            "click mGridCommn/Item0 OnClickGetRwd", "click mGridCommn/Item0 OnClickGetRwd", "wait 2", "click mGridCommn/Item0 OnClickGetRwd");
        Assert.Equal(700, Play.Count(2));   // daily 500 coins, main 200 once
        Assert.Equal(20, Play.Count(1));    // merit 10 diamonds
        // The claimed main task leaves the list of finished tasks.
        Assert.Equal("", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
        // Only task 11's state turns from 0 to 1, and the drawn order stays.
        Assert.Equal(daily.Replace("11;0", "11;1"), MsgSaveManager.getString(MsgSaveTag.sTaskDaily));
        // The first merit task is marked claimed.
        Assert.Equal("1;0;0", MsgSaveManager.getString(MsgSaveTag.sMeritTaskState));
        // After reopening, the claimed main task has no row.
        Assert.DoesNotContain("拾取 100个金币", Play.Do("click RewardPanel OnClickClose", "click RolesPanel OnClickRewards", "show"));
    }

    // The config's daily tasks replaced by ids 0 .. count-1, which the draws' random numbers can equal.
    static void DailyTasks(int count)
    {
        Play.NewPlayer();
        // Each added row is task type 2, giving 500 of item 2 for a 500-coin target.
        string rows = string.Concat(Enumerable.Range(0, count).Select(i => "<TaskVO><nIndex>" + i
            + "</nIndex><nTaskType>2</nTaskType><nRewardID>2</nRewardID><nRewardNum>500</nRewardNum><nTargetCoinNum>500</nTargetCoinNum></TaskVO>"));
        // Removes the shipped rows whose nIndex is 11, 12 or 13, where the lazy .*? ends each
        // match at its own closing tag, then appends the new rows before the list's end.
        Play.EditConfig("TaskAndReward", xml => Regex.Replace(xml, "<TaskVO><nIndex>1[123]<.*?</TaskVO>", "").Replace("</ArrayOfTaskVO>", rows + "</ArrayOfTaskVO>"));
        // Boots again so the game reads the edited copy.
        Play.Start();
    }

    [Theory]
    [InlineData(3, 3)]   // fewer than five: all of them
    [InlineData(6, 5)]   // else five different ones
    public void DailyTasksAreDrawnOnceSavedAndKept(int count, int drawn)
    {
        DailyTasks(count);
        Roles("click RolesPanel OnClickRewards");
        string saved = MsgSaveManager.getString(MsgSaveTag.sTaskDaily);
        // Even positions hold task ids, and their distinct count shows that no task was drawn
        // twice.
        Assert.Equal(drawn, saved.Split(';').Where((x, i) => i % 2 == 0).Distinct().Count());
        // Every drawn task keeps an id and a state, so 5 tasks make 10 fields.
        Assert.Equal(drawn * 2, saved.Split(';').Length);
        Assert.Equal(drawn, RewardUI.instance.mGridDaily.transform.childCount);
        // After a restart, the saved draw is read back instead of drawn again.
        Play.Start();
        Roles("click RolesPanel OnClickRewards");
        Assert.Equal(saved, MsgSaveManager.getString(MsgSaveTag.sTaskDaily));
    }

    [Fact]
    public void MeritTasksAddedAfterTheStateWasSavedAreListedUnclaimed()
    {
        Play.NewPlayer();
        MsgSaveManager.save(MsgSaveTag.sMeritTaskState, "1;0");   // saved when the config held two merit tasks
        Roles("click RolesPanel OnClickRewards");
        // The grid lists the config's three merit tasks even though the saved state has only two
        // fields.
        Assert.Equal(3, RewardUI.instance.mGridCommn.transform.childCount);
        Assert.Contains("RationTextSprite: 0/1", Play.Do("show"));   // the third: one pet
    }

    [Fact]
    public void TheGameOverTaskButtonReadsTakenOnceNoMainTaskIsLeft()
    {
        Play.NewPlayer();
        MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, "2");
        // Ends a run through the revive panel to the game-over screen, whose task button opens the
        // reward list.
        Roles("click RolesPanel OnClickStartGame", "wait 3", "open GameRunPanel", "key K", "click ResurrectPanel OnClose", "wait 1", "click GameOverPanel OnClickGetTaskRwd");
        // Claiming finished task 2 pays 200 coins, and after closing, the game-over button reads
        // taken.
        string shown = Play.Do("click mGridCommn/Item0 OnClickGetRwd", "wait 2", "click RewardPanel OnClickClose", "show");
        Assert.Contains("TaskRwdBtnText: 已领取", shown);
        Assert.DoesNotContain("[RewardPanel]", shown);
        Assert.Equal(200, Play.Count(2));
    }

    static (int id, int num) Shows(int card)
    {
        // A card's face is on its "back" child, as a sprite naming the item and a label with the
        // amount.
        Transform back = TurnCard.instance.ArrCardItemObj[card].transform.Find("back");
        string sprite = back.Find("Sprite").GetComponent<UISprite>().spriteName;
        // ItemSpriteName maps ids to sprite names, so the id is found by searching its values, and
        // First throws if the sprite is not listed.
        return (TurnCard.instance.ItemSpriteName.First(p => p.Value == sprite).Key, int.Parse(back.Find("Label").GetComponent<UILabel>().text));
    }

    static Dictionary<int, int> Purse(params int[] cards)
    {
        // Counts of items 1, 2, 3 and 20 now, plus what each given card shows; a card showing any
        // other item throws on the missing key.
        var d = new[] { 1, 2, 3, 20 }.ToDictionary(id => id, id => Play.Count(id));
        foreach (int c in cards) { var s = Shows(c); d[s.id] += s.num; }
        return d;
    }

    [Fact]
    public void CardFlipGivesWhatTheCardsShowAndGetAllIsFreeOnceThenForDiamonds()
    {
        Play.NewPlayer();
        Yesterday();
        // The day-two login opens the card flip, card 2 is flipped and the panel is asked to
        // close.
        string shown = Play.Do("open SevenDayReward", "click SevenDayReward OnSure", "click Card2/positive OnClick", "wait 1", "click TurnCardPanel OnClickClose", "show");
        Assert.Contains("TitleText: 登录奖励", shown);   // the prize dialog keeps it open
        var expect = Purse(2);
        // Confirming the single prize pays exactly what card 2 shows.
        Play.Do("click TurnCardPanel OnClickRewardOneSure", "wait 1");
        Assert.Equal(expect, Purse());
        expect = Purse(0, 1, 3, 4);
        // The first get-all gives cards 0, 1, 3 and 4 and takes no diamonds.
        Play.Do("click TurnCardPanel OnClickGetAll");
        Assert.Equal(expect, Purse());
        Assert.False(TurnCard.instance.ArrCardItemObj[5].GetComponent<TurnCardItem>().isTurned);   // no VIP: the last card stays shut
        Assert.Contains("[CardVipPurchasePanel]", Play.Do("click Card5/positive OnClick", "show"));
        Play.Do("click CardVipPurchasePanel OnClickCloseButton");
        // Leaves exactly 19 diamonds.
        ItemManager.instance.UseItem(ItemID.Diamond, Play.Count(1) - 19);
        expect = Purse();
        Play.Do("click TurnCardPanel OnClickGetAll", "click PayConfirmDialog OnConfirm");   // 19 diamonds: a purchase, unpaid
        Assert.Equal(expect, Purse());
        ItemManager.instance.AddItem(ItemID.Diamond, 1);
        // With 20 diamonds, the second get-all gives the same four cards' items again, less 20
        // diamonds.
        expect = Purse(0, 1, 3, 4);
        expect[1] -= 20;
        Play.Do("click TurnCardPanel OnClickGetAll");
        Assert.Equal(expect, Purse());
        // With every prize taken, closing shuts the panel.
        Assert.DoesNotContain("[TurnCardPanel]", Play.Do("click TurnCardPanel OnClickClose", "show"));
    }

    [Fact]
    public void TheCardsBesideTheFlippedOneAreDrawnFromAllThatAreLeft()
    {
        Play.NewPlayer();
        Yesterday();
        // A fixed seed makes the draws repeat.
        UnityEngine.Random.seed = 1;
        Play.Do("open SevenDayReward", "click SevenDayReward OnSure", "click Card2/positive OnClick", "wait 1");
        var last = Shows(2) == (3, 2) ? (3, 1) : (3, 2);   // the last of the ten cards left: 2 shields, or 1 if those were flipped
        int seen = 0;
        for (int n = 0; n < 40; n++)
        {
            // Refills the five cards around card 2, 40 times in all.
            Play.Do("click TurnCardPanel initLeftCardData 2");   // the five others are filled again
            // Counts how many of the five show the card left last.
            seen += new[] { 0, 1, 3, 4, 5 }.Count(c => Shows(c) == last);
        }
        // 40 refills × 1/2 gives 20 expected, and 12 to 28 leaves room for chance.
        Assert.InRange(seen, 12, 28);   // five of ten: about half of the fills
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheLoginRewardOpensTheCardFlipFromDayTwo(bool dayTwo)
    {
        Play.NewPlayer();
        if (dayTwo) Yesterday();
        string shown = Play.Do("open SevenDayReward", "click SevenDayReward OnSure", "show");
        // The first login pays 100 coins, and a day-two login pays 200 and opens the card flip.
        Assert.Contains(dayTwo ? "[tip] 获得200金币" : "[tip] 获得100金币", shown);
        Assert.Equal(dayTwo, shown.Contains("[TurnCardPanel]"));
    }

    [Fact]
    public void DebrisAndToyCardsTradeAsTheExchangePanelsSay()
    {
        Play.NewPlayer();
        // 12 debris of one kind and 3 toy cards of one kind.
        ItemManager.instance.AddItem(ItemID.Debris_Iceman, 12);
        ItemManager.instance.AddItem(ItemID.ItemIDCardMonkey, 3);
        Assert.Contains("numLabel: 12/10", Adventure("click PKBossPanel OnClickViewExchangeCenter", "show"));
        // Button 1 trades 10 debris for one item 20, leaving 2, and button 2 needs debris the
        // player lacks.
        string shown = Play.Do("click ExchangePanel OnClickButton button1", "click ExchangePanel OnClickButton button2", "show");
        Assert.Contains("numLabel: 2/10", shown);
        Assert.Contains("[tip] 兑换吸铁石成功!", shown);
        Assert.Contains("[tip] 路人碎片不足!", shown);
        Assert.Equal(1, Play.Count(20));
        // The toy exchange shows 3 cards owned and trades them for 3 of item 201.
        Assert.Contains("vecToyCardOwn0: 3张", Play.Do("click ExchangePanel OnGoodsReward", "click ToyExchangePanel OnClickExchange", "show"));
        Assert.Equal(3, Play.Count(201));
    }

    [Fact]
    public void LotteryTakesATicketThenCoinsThenAnUnpaidPurchaseAndGivesTheWeightedSlot()
    {
        Play.NewPlayer();
        DataController.lotteryItems.ForEach(x => x.rate = 0);
        DataController.lotteryItems[9].rate = 100;   // the last slot: 1 of item 1040
        ItemManager.instance.AddItem(ItemID.Lottery, 1);
        ItemManager.instance.AddItem(ItemID.Coin, 2500);
        // Two spins 8 s apart: the first uses the ticket, item 801, and the second takes 2000
        // coins, so 2500 drops to 500 and each spin gives one item 1040.
        Adventure("click PKBossPanel OnClickViewWheelPanel", "click LotteryPanel OnStart", "wait 8", "click LotteryPanel OnStart", "wait 8");
        Assert.Equal(0, Play.Count(801));
        Assert.Equal(500, Play.Count(2));
        Assert.Equal(2, Play.Count(1040));
        // 500 coins are short of a spin, so the pay dialog offers a purchase.
        Assert.Contains("labMessage: 金币不足，是否立即购买?", Play.Do("click LotteryPanel OnStart", "show"));
        // Unpaid, so the wheel gives nothing, and the shop button opens the store.
        Assert.Contains("[StorePanel]", Play.Do("click PayConfirmDialog OnConfirm", "wait 8", "click LotteryPanel OnShowShop", "show"));
        Assert.Equal(500, Play.Count(2));
        Assert.Equal(2, Play.Count(1040));
    }

    [Theory]
    [InlineData("click RolesPanel OnClickRewards|click RewardPanel OnClickLibaoDad")]
    [InlineData("click RolesPanel OnClickRewards|click RewardPanel OnClickLibaoMum")]
    [InlineData("click RolesPanel OnClickRewards|click RewardPanel OnClickLibaoPet")]
    [InlineData("click RolesPanel OnClickStartGame|wait 3|open GameRunPanel|key K")]
    public void GiftPacksAskBillingWhichAnswersUnpaid(string open)
    {
        Play.NewPlayer();
        MsgSaveManager.save(MsgSaveTag.bHasPlayGameOverBox, 1);   // the revive screen offers the pack after a first game over box
        // Diamonds, coins and items 3, 20, 31 and 102 must not move.
        int[] ids = { 1, 2, 3, 20, 31, 102 };
        int[] before = ids.Select(id => Play.Count(id)).ToArray();
        Roles(open.Split('|'));
        // Buying sends the pack to billing, and the unpaid answer leaves the gift panel open.
        Assert.Contains("[GifPanel]", Play.Do("click GifPanel OnBuyGif", "wait 1", "show"));
        Assert.Equal(before, ids.Select(id => Play.Count(id)).ToArray());
        // Neither the pack-bought flag nor the third-role flag is set.
        Assert.Equal(0, MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao) + MsgSaveManager.getInt(MsgSaveTag.bHasRole3));
    }

    [Theory]
    [InlineData(3725, 0, "labelTimeCnt: 01时02分0")]
    [InlineData(-10, 0, null)]
    [InlineData(3725, 1, null)]
    public void TheRewardPackCountsDownToItsDeadlineUntilBought(int secondsLeft, int bought, string label)
    {
        Play.NewPlayer();
        MsgSaveManager.save(MsgSaveTag.bHasBoughtRwdLibao, bought);
        Roles();
        // Saves the deadline in whole seconds (ticks / 10^7) from now, so 3725 s is 1 h 2 min 5 s
        // and the timer starts "01时02分0".
        MsgSaveManager.save(MsgSaveTag.sDateOfEnterGameFirst, "" + (DateTime.Now.Ticks / 10000000 + secondsLeft));
        string shown = Play.Do("click RolesPanel OnClickRwdLibao", "show");
        // A passed deadline or a bought pack hides the timer.
        if (label != null) Assert.Contains(label, shown);
        else Assert.DoesNotContain("labelTimeCnt", shown);
    }

    [Fact]
    public void RankListsTheReportedScoresAfterTheNicknameIsSet()
    {
        Play.NewPlayer();
        Roles();
        // Two runs scoring 900 and 300, each ended at the game-over screen and started again.
        foreach (string run in new[] { "run 100 900", "run 100 300" })
            Play.Do("click RolesPanel OnClickStartGame", "wait 3", "open GameRunPanel", run, "key K", "click ResurrectPanel OnClose", "click GameOverPanel OnClickAgain", "wait 3");
        Assert.Equal(900, MsgSaveManager.getInt(MsgSaveTag.nScoreHistoryMax));
        // The rank list asks for a nickname first.
        Assert.Contains("[UpdateNicknamePanel]", Play.Do("click RolesPanel OnClickAdventure", "wait 1", "click PKBossPanel OnClickViewAwardRank", "show"));
        Assert.Contains("[tip] 昵称不能为空", Play.Do("click UpdateNicknamePanel OnConfirm", "show"));
        string shown = Play.Do("click UpdateNicknamePanel OnEditor", "type UpdateNicknamePanel inputText Xiaoming", "click UpdateNicknamePanel OnConfirm", "show");
        Assert.DoesNotContain("[UpdateNicknamePanel]", shown);
        // Both scores are listed, highest first, under the nickname, and \r is dropped so the
        // check holds on either line ending.
        Assert.Contains("userScore: 900\n  userName: Xiaoming\n  userScore: 300", shown.Replace("\r", ""));
        // The player's own row shows the best score at rank 1.
        Assert.Contains("scoreLabel: 900\n  rankLabel: 1", shown.Replace("\r", ""));
    }

    [Fact]
    public void AGiftCodeIsSentAndRefused()
    {
        Play.NewPlayer();
        // An empty code is refused and the code panel stays open.
        string shown = Adventure("click PKBossPanel OnClickViewExchangePrize", "click InputCodeView OnSure", "show");
        Assert.Contains("[InputCodeView]", shown);
        Assert.Contains("[tip] 请输入兑换码！", shown);
        // A typed code is sent, the panel closes and the answer is a refusal.
        shown = Play.Do("type InputCodeView inputText ABC123", "click InputCodeView OnSure", "show");
        Assert.DoesNotContain("[InputCodeView]", shown);
        Assert.Contains("[tip] 输入不正确", shown);
        Assert.DoesNotContain("[InputCodeView]", Play.Do("click PKBossPanel OnClickViewExchangePrize", "click InputCodeView OnClose", "show"));
    }
}
