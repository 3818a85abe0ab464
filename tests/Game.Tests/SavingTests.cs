/*
 * Checks that item counts and levels, MsgSaveTag values, the encoded login day and configs survive
 * a Play.Start restart. Prefs reads the PlayerPrefs.txt file in Play.Folder, whose lines are key,
 * tab, value, to see where each value is stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests
{
    /// <summary>
    /// The file is re-read on every use.
    /// </summary>
    static string Prefs => File.ReadAllText(Path.Combine(Play.Folder, "PlayerPrefs.txt"));

    [Fact]
    public void ItemIsAddedUsedRefusedWhenShortAndKeptAcrossStarts()
    {
        Play.NewPlayer();
        var heard = new List<string>();
        OnGameEvent hear = (sender, e) => heard.Add(e.tag);
        GameEventDispatcher.addListener("ItemCountChangeEvent", hear);
        GameEventDispatcher.addListener("ItemUpgradeEvent", hear);
        ItemManager.instance.AddItem(ItemID.Shield, 3);
        Assert.True(ItemManager.instance.UseItem(ItemID.Shield, 2));
        Assert.False(ItemManager.instance.UseItem(ItemID.Shield, 2));
        ItemManager.instance.UpgradeItemTo(ItemID.Shield, 2);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", hear);
        ItemManager.instance.AddItem(ItemID.Shield, 1);
        // Trace: the add and the successful use each fire a count event, and the refused use fires
        // none. The upgrade fires one, and the last add goes unheard because its listener was
        // removed.
        Assert.Equal(new[] { "ItemCountChangeEvent", "ItemCountChangeEvent", "ItemUpgradeEvent" }, heard);
        Play.Start();
        Item shield = ItemManager.instance.GetItem(ItemID.Shield);
        // 3 − 2 + 1 leaves 2 shields at level 2, stored under item_count_3.
        Assert.Equal((2, 2), (shield.Count, shield.Level));
        Assert.Contains("item_count_3\t2", Prefs);
    }

    [Fact]
    public void MsgSaveTagIsKeptUnderItsKeyAcrossStarts()
    {
        Play.NewPlayer();
        MsgSaveManager.save(MsgSaveTag.nScoreHistoryMax, 1234);
        MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, "1_2");
        Play.Start();
        Assert.Equal(1234, MsgSaveManager.getInt(MsgSaveTag.nScoreHistoryMax));
        Assert.Equal("1_2", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
        Assert.Contains("nScoreHistoryMax\t1234", Prefs);
    }

    [Fact]
    public void LoginDayIsSavedEncodedAndDecodesBack()
    {
        Play.NewPlayer();
        Play.Do("click GifPanel OnBuyGif");
        string saved = PlayerPrefs.GetString("loginDay");
        Assert.Contains("loginDay\t" + saved, Prefs);
        // The saved form has no separators; decoded, it is today's date followed by 1 and 1.
        Assert.DoesNotContain("_", saved);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd") + "_1_1", MD5Code.Decode(saved));
    }

    [Fact]
    public void ConfigIsReadFromTheXmlFolderElseFromResources()
    {
        Play.NewPlayer();
        List<Item> items = null;
        Assert.True(FileUtil.loadConfig("item", ref items));
        Assert.Equal("护盾", items.Find(i => i.itemId == 3).name);
        items.Find(i => i.itemId == 3).name = "盾";
        FileUtil.writeConfigToFile("item", items);
        Play.Start();
        // The first load reads resources. Once the edited list is written to the XML folder, the
        // restart reads that file instead.
        Assert.Equal("盾", ItemManager.instance.GetItem(ItemID.Shield).name);
        List<Item> kept = items;
        // A missing config returns false and leaves the passed list as it was, not null.
        Assert.False(FileUtil.loadConfig("noSuchConfig", ref kept));
        Assert.Same(items, kept);
    }

    [Fact]
    public void EncodedConfigIsParsedByTestingRead2()
    {
        Play.NewPlayer();
        List<RoleAttr> roles = null;
        FileUtil.loadConfig("roleAttrs", ref roles);
        FileUtil.writeConfigToFile("roleAttrs", roles);
        // Writes the decoded roles back, then checks that the Read2 menu parses them to the same
        // count.
        Assert.Contains("result : True__" + roles.Count, Play.Logged("menu Testing Read2"));
    }

    [Fact]
    public void CurrencyLabelsFollowEachChange()
    {
        Play.NewPlayer();
        string shown = Play.Do("open ModelLevelListPanel", "show");
        Assert.Contains("labelCoin: 0", shown);
        Assert.Contains("goldLabel: 0", shown);
        shown = Play.Do("click GifPanel OnBuyGif", "show");
        Assert.Contains("labelCoin: 100", shown);
        Assert.Contains("goldLabel: 100", shown);
        ItemManager.instance.UseItem(ItemID.Diamond, 4);
        // The diamond labels update after a short wait: 10 − 4 = 6.
        shown = Play.Do("wait 0.1", "show");
        Assert.Contains("labelDiamond: 6", shown);
        Assert.Contains("diamondLabel: 6", shown);
    }
}
