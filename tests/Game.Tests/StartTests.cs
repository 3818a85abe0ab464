/*
 * Covers the boot into the menu and the panels around it: first-run grants, the daily counter
 * reset, the daily gift and its saved streak, the sound setting, settings, help, about and exit,
 * and platform buttons. Play.Start restarts from the saved prefs, so assertions made after it
 * check what was kept. Platform buttons are checked only through the [SDK] lines they write to the
 * log.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Looked up on each use, so it finds the menu's panel again after a restart.
    /// </summary>
    static MainUI Menu => UIManager.instance.GetPanel("MainPanel").GetComponent<MainUI>();


    [Fact]
    public void BootShowsTheMenuWithTheModelsOnTheBoatAndGivesTheFirstDiamondsOnce()
    {
        Play.NewPlayer();
        string shown = Play.Do("show");
        // The first boot grants 10 diamonds and one of item 100.
        Assert.Contains("[MainPanel]\n  labelCoin: 0\n  labelDiamond: 10\n", shown);
        Assert.Equal(1, ItemManager.instance.GetItem(100).Count);
        Transform start = GameObject.Find("Start").transform;
        Assert.Equal(1, start.Find("Boat/pos1").childCount);
        Assert.Equal(1, start.Find("Pet/PetPosition").childCount);
        Assert.Empty(UIManager.instance.GetPanel("MainPanel").GetComponentsInChildren<StartSceneCtrl>());
        Play.Start();
        // A restart does not grant the first diamonds a second time.
        Assert.Equal(10, ItemManager.instance.GetItem(ItemID.Diamond).Count);
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(-1, 5)]
    public void DailyCountersAreResetOncePerDay(int daysAgo, int remain)
    {
        Play.NewPlayer();
        // A saved day equal to today keeps the counter at 2; yesterday's day resets it to 5.
        MsgSaveManager.save(MsgSaveTag.nDayOfYear, DateTime.Now.AddDays(daysAgo).DayOfYear);
        MsgSaveManager.save(MsgSaveTag.nPKBossJackRemain, 2);
        Play.Start();
        Assert.Equal(remain, MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain));
    }

    [Fact]
    public void DailyGiftIsClaimedOnceADay()
    {
        Play.NewPlayer();
        Assert.Contains("[GifPanel]\n  labelDayValue: 100\n", Play.Do("show"));
        string shown = Play.Do("click GifPanel OnBuyGif", "show");
        Assert.Contains("labelCoin: 100", shown);
        Assert.Contains("[tip] 获得100金币", shown);
        Assert.DoesNotContain("[GifPanel]", shown);
        Play.Start();
        Assert.DoesNotContain("[GifPanel]", Play.Do("show"));
    }

    [Theory]
    [InlineData("-1_3_1", 600)]
    [InlineData("today_2_0", 400)]
    [InlineData("today_2_1", 0)]
    public void DailyGiftFollowsTheStreakAndTheClaimedFlag(string saved, int coins)
    {
        Play.NewPlayer();
        // The saved value is encoded from three underscore-separated fields, with today standing
        // in for the current date. Traced: the first case shows 600, the unclaimed today case 400,
        // and the claimed today case hides the panel.
        PlayerPrefs.SetString("loginDay", MD5Code.Encode(saved.Replace("today", DateTime.Now.ToString("yyyyMMdd"))));
        Play.Start();
        if (coins == 0) { Assert.DoesNotContain("[GifPanel]", Play.Do("show")); return; }
        Assert.Contains("labelDayValue: " + coins, Play.Do("show"));
        Assert.Contains("labelCoin: " + coins, Play.Do("click GifPanel OnBuyGif", "show"));
    }

    [Fact]
    public void DailyGiftFromTheSeventhDayPaysTheShown2000()
    {
        Play.NewPlayer();
        // A sixth day shows 2000, and a seventh still pays 2000, so coins go 2000 + 2000 = 4000.
        // The restart in between keeps the coins.
        PlayerPrefs.SetString("loginDay", MD5Code.Encode("-1_6_1"));
        Play.Start();
        Assert.Contains("labelDayValue: 2000", Play.Do("show"));
        Assert.Contains("labelCoin: 2000", Play.Do("click GifPanel OnBuyGif", "show"));
        PlayerPrefs.SetString("loginDay", MD5Code.Encode("-1_7_1"));
        Play.Start();
        Assert.Contains("labelCoin: 4000", Play.Do("click GifPanel OnBuyGif", "show"));
    }

    [Fact]
    public void SoundChoiceIsKeptAcrossStarts()
    {
        Play.NewPlayer();
        Play.Do("click MainPanel OnClickSoundSet");
        Assert.False(MusicManager.instance.IsMusicOn);
        Assert.Equal("fm_jingyin", Menu.musicButton.normalSprite);
        Play.Start();
        // The off setting is kept: after the restart the music stays off and the volume is 0.
        Assert.False(MusicManager.instance.IsMusicOn);
        Assert.Equal(0, MusicManager.instance.audio.volume);
        Assert.Equal("fm_jingyin", Menu.musicSprite.spriteName);
        Play.Do("click MusicManager PlayCheer", "wait 4");   // a cheer's fade stays off with the music
        Assert.Equal(0, MusicManager.instance.audio.volume);
        Play.Do("click MainPanel OnClickSoundSet");
        Assert.True(MusicManager.instance.IsMusicOn);
        Assert.Equal("fm_youyin", Menu.musicButton.normalSprite);
    }

    [Fact]
    public void SettingsHelpAndAboutOpenAndClose()
    {
        Play.NewPlayer();
        Play.Do("click MainPanel OnClickSetting");
        Assert.True(Menu.setupPanel.activeSelf);
        // The setup panel toggles: a second click hides it.
        Play.Do("click MainPanel OnClickSetting");
        Assert.False(Menu.setupPanel.activeSelf);
        Assert.Contains("[HelpPanel]", Play.Do("click MainPanel OnClickHelp", "show"));
        Assert.DoesNotContain("[HelpPanel]", Play.Do("click HelpPanel OnClose", "show"));
        Assert.Contains("[AboutPanel]", Play.Do("click MainPanel OnClickAbout", "show"));
        Assert.DoesNotContain("[AboutPanel]", Play.Do("key Escape", "show"));
        Assert.Contains("[MainPanel]", Play.Do("show"));
    }

    [Fact]
    public void ExitPanelOpensFromCloseAndBackKeyAndEndsTheProgram()
    {
        Play.NewPlayer();
        // The gift panel is closed first so that Escape reaches the menu rather than closing the
        // gift.
        Play.Do("click GifPanel OnClose");
        Assert.Contains("[ExitGamePanel]", Play.Do("key Escape", "show"));
        Assert.DoesNotContain("[ExitGamePanel]", Play.Do("click ExitGamePanel OnCancel", "show"));
        Assert.Contains("[ExitGamePanel]", Play.Do("click MainPanel OnClickClose", "show"));
        // Confirming exit leaves nothing shown and requests the program's quit.
        Assert.Equal("", Play.Do("click ExitGamePanel OnSure", "show"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void NetworkAlertShowsAndItsButtonHidesIt()
    {
        Play.NewPlayer();
        Assert.Contains("[NoNetworkAlertView]", Play.Do("click DataController showNotePanel 0 0 x", "show"));
        Assert.DoesNotContain("[NoNetworkAlertView]", Play.Do("click NoNetworkAlertView OnConfirm", "show"));
    }

    [Theory]
    [InlineData("OnClickLogin", "[SDK] SDKManager.Login")]
    [InlineData("OnClickMessage", "[SDK] AldeniaManager.aldeniaSDK.showMailDialogT normal")]
    [InlineData("OnClickActivityNew", "[SDK] AldeniaManager.aldeniaSDK.showActivityPage False")]
    [InlineData("OnClickMoreGame", "[SDK] PaymentManager.paymentSdk.startMoreGame")]
    [InlineData("OnClickOpenKefu", "[SDK] AldeniaManager.aldeniaSDK.openKefu")]
    public void PlatformButtonsReachTheirSdk(string button, string line)
    {
        Play.NewPlayer();
        // Each button is checked only by the [SDK] line it writes to the log.
        Assert.Contains(line, Play.Logged("click MainPanel " + button));
    }

    [Fact]
    public void ActivityButtonOpensItsPanel()
    {
        Play.NewPlayer();
        Assert.Contains("[ActivityPanel]", Play.Do("click MainPanel OnClickActivity", "show"));
        Assert.DoesNotContain("[ActivityPanel]", Play.Do("click ActivityPanel OnClose", "show"));
    }

    [Fact]
    public void StartGameLeavesTheMenuForTheRolesScreen()
    {
        Play.NewPlayer();
        // Logged returns the log together with the shown panels, so a thrown exception during the
        // scene change would appear as [Exception].
        string shown = Play.Logged("click GifPanel OnBuyGif", "click MainPanel StartGame", "wait 2", "show");
        Assert.DoesNotContain("[MainPanel]", shown);
        Assert.Contains("[RolesPanel]", shown);
        Assert.DoesNotContain("[Exception]", shown);
    }
}
