/*
 * Exercises the store and every paid request against billing. Has reads an item as count/level and
 * Purse reads items 1 and 2 as two counts; a new player's purse is 10/0, with the 10 starting
 * diamonds in item 1. PaymentManager.payForTests makes billing pay. Each test that sets it clears
 * it in finally, so the other tests meet unpaid billing.
 */
using Xunit;

public class StoreTests
{
    static string Has(int id) { Item i = ItemManager.instance.GetItem(id); return i.Count + "/" + i.Level; }
    static string Purse() { return ItemManager.instance.GetItem(1).Count + "/" + ItemManager.instance.GetItem(2).Count; }

    [Fact]
    public void StoreListsItsGoodsAndSellsPropsForDiamonds()
    {
        Play.NewPlayer();
        string shown = Play.Do("click MainPanel StartGame", "wait 2", "click RolesPanel OnClickGoldStore", "show");
        Assert.Contains("vecLabelCount5: 30000金币", shown);
        // The goods span pages: index 5 on the first page, index 0 after Next.
        Assert.Contains("vecLabelCount0: 60000金币", Play.Do("click StorePanel OnClickBtnNext", "show"));
        // With billing unpaid, this buy leaves the purse at 10/0.
        Play.Do("click StorePanel OnClickBtnPrev", "click StorePanel OnClickBtnBuy vecItem4");
        Assert.Equal("10/0", Purse());
        Assert.Contains("[BuyDiamondAlertView]", Play.Do("click StorePanel BuyProp prop11", "show"));
        Assert.Equal("0/0", Has(20));
        ItemManager.instance.AddItem(ItemID.Diamond, 20);
        // Trace: 10 + 20 = 30 diamonds; four magnets, item 20, cost 20, and the purse returns to
        // 10/0.
        Assert.Contains("[tip] 获得4个吸铁石", Play.Do("click BuyDiamondAlertView OnClose", "click StorePanel BuyProp prop11", "show"));
        Assert.Equal("4/0", Has(20));
        Assert.Equal("10/0", Purse());
    }

    [Fact]
    public void ShortOfDiamondsAsksBillingWhichAnswersUnpaid()
    {
        Play.NewPlayer();
        Play.Do("open StorePanel", "click StorePanel BuyProp prop9", "click BuyDiamondAlertView OKButtonClick");
        Assert.Contains("labMessage: 钻石不足，是否立即购买?", Play.Do("show"));
        // The unpaid answer closes both dialogs and grants nothing.
        string shown = Play.Do("click PayConfirmDialog OnConfirm", "show");
        Assert.DoesNotContain("[PayConfirmDialog]", shown);
        Assert.DoesNotContain("[BuyDiamondAlertView]", shown);
        Assert.Equal("0/0", Has(3));
        // The double coin offer also fails unpaid, so its panel closes and double coin stays off.
        Assert.DoesNotContain("[BuyCoinAlertView]", Play.Do("open BuyCoinAlertView", "click BuyCoinAlertView OnDoubleCoin", "show"));
        Assert.False(LTUIInterface.instance.mInf.isDoubleCoin());
    }

    // Billing set to pay: each request grants its goods once (the stand-in credits what StartBuyItem names).
    [Theory]
    [InlineData("open StorePanel|click StorePanel OnClickBtnBuy vecItem0", 1, "30/0", "30/0")]
    [InlineData("click DataController PayUnlockRole 101", 101, "1/1", "10/0")]
    [InlineData("click DataController PayUpgradeRole 100", 100, "1/2", "10/7000")]
    [InlineData("click DataController PayMaxLevelUpgradeRold 100", 100, "1/5", "10/0")]
    [InlineData("click MainPanel StartGame|wait 2|click RolesPanel OnClickStartGame|wait 5|open BuyDiamondTipOnResurrection6Panel|click BuyDiamondTipOnResurrection6Panel OnBuy", 800, "0/0", "120/0", "[GameRunPanel]")]
    [InlineData("open StorePanel|click StorePanel BuyProp prop9|click BuyDiamondAlertView OKButtonClick", 3, "2/0", "60/0")]
    [InlineData("open LotteryPanel|click LotteryPanel OnStart", 801, "0/0", "10/8000")]
    [InlineData("click MainPanel StartGame|wait 2|click RolesPanel OnClickChoosePet|wait 2|click PetChoosePanel OnClickCallPet", 31, "1/1", "110/0")]
    [InlineData("open RewardPanel|click RewardPanel OnClickLibaoPet|click GifPanel OnBuyGif", 33, "1/0", "10/1")]
    public void PaidRequestGrantsOnce(string commands, int id, string has, string purse, string shows = "")
    {
        Play.NewPlayer();
        PaymentManager.payForTests = true;
        try
        {
            // Commands are joined with '|' in each case because an attribute holds only one string
            // per argument.
            Play.Do(commands.Split('|'));
            // The confirm is pressed only when it is up, because not every request opens it.
            if (UIManager.instance.GetPanel("PayConfirmDialog")?.activeSelf == true) Play.Do("click PayConfirmDialog OnConfirm");
            string shown = Play.Do("wait 1", "show");
            Assert.DoesNotContain("[PayConfirmDialog]", shown);
            // shows defaults to "", which every string contains, so most cases check no panel.
            Assert.Contains(shows, shown);
            Assert.Equal(has, Has(id));
            Assert.Equal(purse, Purse());
        }
        finally { PaymentManager.payForTests = false; }
    }

    [Fact]
    public void ClosedConfirmGrantsNothingEvenWhenBillingPays()
    {
        Play.NewPlayer();
        PaymentManager.payForTests = true;
        try
        {
            // Closing the confirm instead of pressing OnConfirm skips billing, so the purse stays
            // 10/0.
            Play.Do("click DataController PayUnlockRole 102", "click PayConfirmDialog OnClose");
            Assert.Equal("0/0", Has(102));
            Assert.Equal("10/0", Purse());
        }
        finally { PaymentManager.payForTests = false; }
    }
}
