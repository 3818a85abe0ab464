/*
 * Drives the pet screen through text commands and checks what browsing, calling, egg exchanges,
 * the atlas download and the skill cooldown show, cost and give. Every test starts a new player in
 * a fresh save folder through Play and reaches the screen from the main menu and the roles screen.
 * The tests then read item counts, PetManager state and the boat's models. Play.Do returns the
 * text of each "show", so checks search it for bracketed panel headers and "field: value" lines.
 * Billing leaves purchases unpaid unless PaymentManager.payForTests is set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PetsTests
{
    // A new player on the pet screen (from the roles screen), the day's gift panel put away.
    static string AtPets()
    {
        Play.NewPlayer();
        UIManager.instance.HidePanel("GifPanel", false);
        // The waits give each scene or panel change time to finish, and the final show puts the
        // pet screen's fields into the returned text.
        return Play.Do("click MainPanel StartGame", "wait 2", "click RolesPanel OnClickChoosePet", "wait 1", "show");
    }


    /// <summary>
    /// Name of the first model under the start scene's Pet/PetPosition anchor, which holds the pet
    /// on the boat.
    /// </summary>
    static string BoatPet() { return GameObject.Find("Start").transform.FindChild("Pet/PetPosition").GetChild(0).name; }

    [Fact]
    public void BrowseShowsEachPetWithItsSkillAndPrice()
    {
        string s = AtPets();
        Assert.Contains("petName: 小乖", s);
        Assert.Contains("冲刺：向前加速冲刺 冷却时间30秒", s);
        Assert.Contains("price: 80", s);
        // The fragment price reads owned over needed, 0 of 10 for a new player.
        Assert.Contains("price: 0/10", s);
        Assert.Contains("petName: 小卡拉", Play.Do("click PetChoosePanel OnClickNext", "show"));
        // From the second pet, two Prevs pass the first, so the list wraps round instead of
        // stopping.
        Assert.Contains("petName: 雷神库", Play.Do("click PetChoosePanel OnClickPrev", "click PetChoosePanel OnClickPrev", "show"));
    }

    [Fact]
    public void CallPetPaysDiamondsPutsItOnTheBoatAndKeepsIt()
    {
        AtPets();
        // A new player has 10 diamonds, so 10 + 90 = 100 covers an 80 price.
        ItemManager.instance.AddItem(ItemID.Diamond, 90);
        Play.Do("click PetChoosePanel OnClickNext", "click PetChoosePanel OnClickCallPet", "wait 1");
        // Item 32 is the second pet, owned once at level 1, and 100 − 80 leaves 20 diamonds.
        Assert.Equal(1, Play.Count(32));
        Assert.Equal(1, ItemManager.instance.GetItem(32).Level);
        Assert.Equal(20, Play.Count(1));
        // Calling a pet that is already owned charges nothing more, puts it on the boat and
        // returns to the roles screen.
        string s = Play.Do("click PetChoosePanel OnClickCallPet", "wait 1", "show");
        Assert.Contains("[RolesPanel]", s);
        Assert.DoesNotContain("[PetChoosePanel]", s);
        Assert.Equal(1, PetManager.SharedPetManager().m_OnBoatPetId);
        Assert.Equal("Pet_2(Clone)", BoatPet());
        // A restart over the same save shows that the boat choice and its model come back from
        // saved data, not from statics.
        Play.Start();
        Assert.Equal(1, PetManager.SharedPetManager().m_OnBoatPetId);
        Assert.Equal("Pet_2(Clone)", BoatPet());
    }

    [Fact]
    public void CallPetShortOfDiamondsEndsUnpaid()
    {
        AtPets();
        // 10 diamonds are short of 80, so a pay dialog opens, and confirming it goes to billing,
        // which leaves it unpaid.
        Assert.Contains("[PayConfirmDialog]", Play.Do("click PetChoosePanel OnClickCallPet", "show"));
        Play.Do("click PayConfirmDialog OnConfirm", "wait 1");
        Assert.Equal(0, Play.Count(31));
        Assert.Equal(10, Play.Count(1));
        Assert.Equal(-1, PetManager.SharedPetManager().m_OnBoatPetId);
    }

    [Theory]
    [InlineData("click RolesPanel OnClickChoosePet|wait 1|click PetChoosePanel OnClickCallPet")]   // the pet screen
    [InlineData("click RolesPanel OnClickStartGame|wait 3|open GameRunPanel|click GameRunPanel OnClickSkill|click LevelModelResultTipPanel OnOkButton")]   // the run's offer
    public void PetBoughtWithMoneyIsGivenWithoutItsDiamondPrice(string commands)
    {
        Play.NewPlayer();
        // Gives payConfig entry 131 a money price of 6 in the save's XML copy, then Play.Start
        // boots again so the game reads the edited file.
        Play.EditConfig("payConfig", xml => xml.Replace("<id>131</id>", "<id>131</id><priceInMoney>6</priceInMoney>"));
        Play.Start();
        UIManager.instance.HidePanel("GifPanel", false);
        // Makes billing pay, and the finally clears the flag even if a command throws.
        PaymentManager.payForTests = true;
        try { Play.Do(new[] { "click MainPanel StartGame", "wait 2" }.Concat(commands.Split('|')).Append("wait 1").ToArray()); }   // 10 diamonds: short of 80, so the pet is bought for 6 yuan
        finally { PaymentManager.payForTests = false; }
        // Both routes end with pet 31 owned and the 10 diamonds untouched.
        Assert.True(Play.Count(31) > 0);
        Assert.Equal(10, Play.Count(1));
    }

    [Fact]
    public void LotteryEggGivesItsPetForFragments()
    {
        AtPets();
        Assert.Contains("fragments: 0/10", Play.Do("click PetChoosePanel OnClickPetLottery", "show"));
        Assert.Contains("[tip] 碎片不足", Play.Do("click OpenEggPanel OnClickOpen", "show"));
        Assert.Equal(0, Play.Count(31));
        // Item 1041 is the second pet's fragment, as the 10/10 shown after one Next proves.
        ItemManager.instance.AddItem(1041, 10);
        Play.Do("click OpenEggPanel OnClose", "click PetChoosePanel OnClickNext");
        Assert.Contains("fragments: 10/10", Play.Do("click PetChoosePanel OnClickPetLottery", "show"));
        string s = Play.Do("click OpenEggPanel OnClickOpen", "wait 1", "show");
        Assert.Equal(1, Play.Count(32));
        // The exchange uses all 10 fragments and gives one item 32.
        Assert.Equal(0, Play.Count(1041));
        Assert.Contains("恭喜你兑换成功：小卡拉", s);
        s = Play.Do("click PetExchangeOKPanel OnClickGoOn", "show");
        Assert.DoesNotContain("[PetExchangeOKPanel]", s);
        Assert.Contains("itemName: 小妞", s);
    }

    [Fact]
    public void GoOnOpensTheOfferedEggForItsFragments()
    {
        AtPets();
        ItemManager.instance.AddItem(1041, 10);
        ItemManager.instance.AddItem(1042, 10);
        // After the first egg opens, Go on moves to the next egg, which the 1042 fragments open,
        // giving item 33.
        Play.Do("click PetChoosePanel OnClickNext", "click PetChoosePanel OnClickPetLottery", "click OpenEggPanel OnClickOpen", "wait 1",
            "click PetExchangeOKPanel OnClickGoOn", "click OpenEggPanel OnClickOpen", "wait 1");
        Assert.Equal(1, Play.Count(33));
    }

    [Fact]
    public void AtlasShowsEveryPetOwnedOrAsAnEgg()
    {
        AtPets();
        ItemManager.instance.AddItem(31, 1);
        Play.Do("click PetChoosePanel OnClickPetAtlas");
        PetAtlasUI atlas = UIManager.instance.GetPanel(PetAtlasUI.Name).GetComponent<PetAtlasUI>();
        // Five slots in order, with the owned pet 31 as its model and the four unowned as eggs.
        Assert.Equal(new[] { "Pet_1(Clone)", "PetEgg", "PetEgg", "PetEgg", "PetEgg" }, atlas.petModels.Select(m => m.name));
        string s = Play.Do("click PetAtlasPanel GetPetBtnClick", "show");
        Assert.DoesNotContain("[PetAtlasPanel]", s);
        // The get-pet button leaves the atlas for the egg of the pet exchanged as item 32 above.
        Assert.Contains("itemName: 小卡拉", s);
    }

    [Fact]
    public void DownloadOfAllPetsGivesItsCoinsWhenDoneAndNothingWhenCancelled()
    {
        AtPets();
        // The first pass starts the download of every pet model, closes its progress panel and
        // confirms the cancel warning, which leaves models unloaded and no coins given.
        Play.Do("click PetChoosePanel OnClickPetAtlas", "click PetAtlasPanel OkBtnClick", "click LoadingPetModelPanel OnOkBtnClick",
            "click LoadingAllPetAssetPanel OnClose", "click CancelLoadPetWarningPanel OnConfirm", "wait 1");
        Assert.False(PetModelManager.SharedPetModelManager().IsAllPetLoaded());
        Assert.Equal(0, Play.Count(2));
        // The second pass finishes the download, so the progress panel closes, 2500 of item 2 are
        // given and the atlas counts as loaded.
        string s = Play.Do("click PetAtlasPanel OkBtnClick", "click LoadingPetModelPanel OnOkBtnClick", "wait 1", "show");
        Assert.DoesNotContain("[LoadingAllPetAssetPanel]", s);
        Assert.Contains("okBtnLabel: 好的", s);
        Assert.Equal(2500, Play.Count(2));
        Assert.True(PetManager.SharedPetManager().IsPetAtlasLoad);
        // Once loaded, the same OK button closes the atlas back to the pet screen.
        s = Play.Do("click PetAtlasPanel OkBtnClick", "show");
        Assert.DoesNotContain("[PetAtlasPanel]", s);
        Assert.Contains("[PetChoosePanel]", s);
    }

    [Theory]
    [InlineData("click PetChoosePanel OnClickReturn")]
    [InlineData("key Escape")]
    public void BackReturnsToTheRolesScreen(string back)
    {
        AtPets();
        string s = Play.Do(back, "wait 1", "show");
        Assert.Contains("[RolesPanel]", s);
        Assert.DoesNotContain("[PetChoosePanel]", s);
    }

    // The skill's cooldown by the pet's level: evolve level = level / 5, at least 1.
    [Theory]
    [InlineData(1, 30)]
    [InlineData(10, 28)]
    [InlineData(25, 22)]
    public void SkillCooldownFollowsTheEvolveLevel(int level, int cd)
    {
        Play.NewPlayer();
        ItemManager.instance.UpgradeItemTo(31, level);
        PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(31);
        // The rows fit 30 − 2 × (evolve level − 1): level 1 gives 1 and 30, 10 / 5 = 2 gives 28,
        // and 25 / 5 = 5 gives 22.
        Assert.Equal(cd, pet.GetSkillCD(pet.m_EvoLevel));
    }
}
