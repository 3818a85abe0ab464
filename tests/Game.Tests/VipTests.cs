/*
 * Drives the VIP tiers: browsing each tier, the daily gift, buying, expiry at restart, and the
 * tier's bonuses in runs and level results. Buy leaves PaymentManager.payForTests on only during
 * its own purchases. Tier reads the current level, and Sprite reads a UISprite's name under a
 * button.
 */
using UnityEngine;
using Xunit;

public class VipTests
{
    static int Tier => VipManager.instance.getVipLevel();
    static string Sprite(Transform button, string path) { return button.Find(path).GetComponent<UISprite>().spriteName; }

    // Buys the next tier this many times through the purchase panel, billing set to pay.
    static void Buy(int times)
    {
        PaymentManager.payForTests = true;
        // The purchase panel is reopened on each pass, so each pass asks billing for the tier
        // above the one just bought.
        try { for (int i = 0; i < times; i++) Play.Do("open VIPPurchasePanel", "click VIPPurchasePanel OnClickPurchaseVIPButton"); }
        finally { PaymentManager.payForTests = false; }
    }

    [Fact]
    public void BrowsingShowsEachTiersGiftAndPrivilegesAndThePlayersTier()
    {
        Play.NewPlayer();
        string shown = Play.Do("click MainPanel OnClickVIP", "show");
        // A player with no tier is shown tier 1's gift and privileges.
        Assert.Contains("[VIPShowPanel]\n  Number: X1000\n  Number: X1\n  index: 1\n  description: 每日领取1000金币和吸铁石\n  index: 2\n  description: 金币加成10%", shown);
        UI_VIPShowPanel panel = UI_VIPShowPanel.instance;
        Assert.Equal("vip_putong", Sprite(panel.leftButton, "VIPLabel"));   // the player's tier: none
        Assert.Equal("vip_name1", Sprite(panel.rightButton, "Title/Name"));
        Assert.DoesNotContain("[VIPShowPanel]", Play.Do("click VIPShowPanel OnClickClose", "show"));
        Buy(1);
        // After buying tier 1, the right button shows tier 2 and the left shows the player's tier
        // 1.
        shown = Play.Do("click MainPanel OnClickVIP", "click VIPShowPanel OnClickVIPLabel rightButton", "show");
        Assert.Contains("Number: X2000\n  Number: X1\n  Number: X1\n  index: 1\n  description: 每日领取2000金币、吸铁石和护盾", shown);
        Assert.Equal("vip_1", Sprite(panel.leftButton, "VIPLabel"));
        Assert.Equal("vip_name2", Sprite(panel.rightButton, "Title/Name"));
        Assert.Contains("description: 金币加成10%", Play.Do("click VIPShowPanel OnClickVIPLabel leftButton", "show"));
    }

    [Fact]
    public void DailyGiftIsGivenOnceADayAndAtVip0LeadsToThePurchase()
    {
        Play.NewPlayer();
        string shown = Play.Do("click MainPanel OnClickVIP", "click VIPShowPanel OnClickGetReward", "show");
        Assert.Contains("[VIPPurchasePanel]\n  message: 现在升级为白银贵宾即可领取专属大礼", shown);
        Assert.False(UI_VIPShowPanel.instance.BtnLingquL.activeSelf);   // OnClickGetRewardOnly's button shows only to members
        Play.Do("click VIPPurchasePanel OnClickCloseButton", "click VIPShowPanel OnClickClose");
        Buy(1);
        Play.Do("click MainPanel OnClickVIP", "click VIPShowPanel OnClickGetRewardOnly", "wait 1");
        // Tier 1's daily gift pays 1000 coins and 1 magnet; the next claim is refused and pays
        // nothing more.
        Assert.Equal(1000, Play.Count(ItemID.Coin));
        Assert.Equal(1, Play.Count(ItemID.Magnet));
        Assert.Contains("[tip] 今日的VIP奖励已经领取过了！", Play.Do("click VIPShowPanel OnClickGetReward", "show"));
        Assert.Equal(1000, Play.Count(ItemID.Coin));
        // The claim is recorded under a key built from today's ticks.
        Assert.Equal(1, PlayerUtils.GetInt("VIP_Prefix" + VipHelp.getToday().Ticks));
    }

    [Fact]
    public void BuyingAsksBillingForTheNextTierAndOnlyAPaidPurchaseRaisesIt()
    {
        Play.NewPlayer();
        string shown = Play.Do("click MainPanel OnClickVIP", "click VIPShowPanel OnClickGetReward", "click VIPPurchasePanel OnClickPurchaseVIPButton", "show");
        // Unpaid billing fails the purchase, and neither panel raises the tier or saves a purchase
        // time.
        Assert.Contains("[tip] 购买VIP失败！", shown);
        Play.Do("open CardVipPurchasePanel", "click CardVipPurchasePanel OnClickPurchaseVIPButton");
        Assert.Equal(0, Tier);
        Assert.False(PlayerUtils.HasKey("Create_Vip_Time"));
        PaymentManager.payForTests = true;
        try { shown = Play.Do("click VIPPurchasePanel OnClickPurchaseVIPButton", "wait 1", "show"); }
        finally { PaymentManager.payForTests = false; }
        Assert.Contains("[tip] 恭喜你已经升级为：白银贵宾!", shown);
        Assert.Equal(1, Tier);
        // Paying sets tier 1 and saves today's ticks as the tier's start.
        Assert.Equal(VipHelp.getToday().Ticks.ToString(), PlayerUtils.GetString("Create_Vip_Time"));
        Assert.Equal(1000, Play.Count(ItemID.Coin));   // the open panel gives the new tier's gift of the day
        Buy(1);
        Assert.Equal(2, PaymentManager.instance.getNearChargeItemContent().nums);   // the tier asked for
        Assert.Equal(2, Tier);
    }

    // A tier bought that many days ago, at the next start. Tiers 1 and 2 last 30 days, tier 3 for life;
    // a saved level without the tier item (0 bought) is no tier.
    [Theory]
    [InlineData(1, 30, 0)]
    [InlineData(2, 31, 0)]
    [InlineData(2, 29, 2)]
    [InlineData(3, 400, 3)]
    [InlineData(0, 0, 0)]
    public void ATimedTierFallsBackWhenItsDaysHavePassed(int bought, int daysAgo, int tier)
    {
        Play.NewPlayer();
        Buy(bought);
        // With 0 bought, a saved level of 3 without the tier item must count as no tier.
        if (bought == 0) ItemManager.instance.UpgradeItemTo(ItemID.VipLevelLib1, 3);
        // The start time is rewritten after buying. Trace: tier 1 at 30 days and tier 2 at 31 fall
        // to 0, tier 2 at 29 stays 2, and tier 3 at 400 stays 3.
        PlayerUtils.Save("Create_Vip_Time", VipHelp.getToday().AddDays(-daysAgo).Ticks.ToString());
        Play.Start();
        Assert.Equal(tier, Tier);
    }

    [Fact]
    public void TierBonusesReachTheRunsCoinsScoreAndPropTime()
    {
        Play.NewPlayer();
        Buy(1);
        Play.Do("click MainPanel StartGame", "wait 2", "click RolesPanel OnClickStartGame", "wait 3", "open GameRunPanel");
        ItemManager.instance.AddItem(ItemID.Magnet, 1);
        string shown = Play.Do("run 0 500", "click DataController AddPlayerSingleRoundCurrency Coin 100", "click GameRunPanel OnClickMagnet",
            "key K", "click ResurrectPanel OnClose", "wait 1", "show");
        // Tier 1 adds 10% to the round's 100 coins.
        Assert.Contains("GoldAddLabel: +10", shown);
        // The magnet's time is checked at 11 s, to 3 decimals.
        Assert.Equal(11f, PropManger.items.Find(p => p.type == PropType.Magnet).cdTime, 3);
        RankManager.instance.GetGameRank(() => { });
        Assert.Equal("550", RankManager.instance.mUserInfo.score);
        Play.Do("click GameOverPanel OnClickAgain", "wait 3");
        // Trace: 100 coins plus the 10 bonus bank 110, and the 500 score ranks as 550.
        Assert.Equal(110, Play.Count(ItemID.Coin));
    }

    [Fact]
    public void TheLevelResultGivesTheTiersRewardOnceOrOffersTheNextTier()
    {
        Play.NewPlayer();
        // Plays a level to its result screen with a time of 1100.
        Play.Do("click MainPanel StartGame 2", "wait 3", "click RolesPanel OnClickStartGame", "wait 2", "click Item0 OnClickButton 1", "click ModelLevelShowPanel clickEnterGameButton", "wait 3",
            "open ModelLevelGamePanel", "click DataController GameTimeOver 1100", "wait 2");
        int coins = Play.Count(ItemID.Coin);
        Assert.Contains("[VIPPurchasePanel]", Play.Do("click ModelLevelResultPanel OnClickGetVIPReward", "show"));
        // With no tier, the reward button only offers the purchase and pays nothing.
        Assert.Equal(coins, Play.Count(ItemID.Coin));
        Buy(1);
        Play.Do("click ModelLevelResultPanel OnClickGetVIPReward", "click ModelLevelResultPanel OnClickGetVIPReward", "wait 1", "click ModelLevelResultPanel showInitPanel");
        // Two clicks after buying pay the tier's 500 only once.
        Assert.Equal(coins + 500, Play.Count(ItemID.Coin));
    }
}
