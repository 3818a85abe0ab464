/*
 * Checks how UIManager pools, hides, destroys and reloads panels, how the back key closes panels,
 * and the timed alert tip.
 */
using UnityEngine;
using Xunit;

public class UIManagerTests
{
    [Fact]
    public void PanelIsPooledHiddenDestroyedAndLoadedAnew()
    {
        Play.NewPlayer();
        Assert.Contains("[ExitGamePanel]", Play.Do("open ExitGamePanel", "show"));
        GameObject first = UIManager.instance.GetPanel("ExitGamePanel");
        UIManager.instance.HidePanel("ExitGamePanel");
        Assert.DoesNotContain("[ExitGamePanel]", Play.Do("show"));
        Play.Do("open ExitGamePanel");
        // A plain hide keeps the panel pooled, so opening it again returns the same object.
        Assert.Same(first, UIManager.instance.GetPanel("ExitGamePanel"));
        UIManager.instance.HidePanel("ExitGamePanel", true);
        Engine.Frame();
        // Destroying waits for the frame to end. Unity's overloaded == then reports the object as
        // null while the C# reference is not, which is why == is used and not Assert.Null.
        Assert.True(first == null);
        Assert.Null(UIManager.instance.GetPanel("ExitGamePanel"));
        Assert.Contains("[ExitGamePanel]", Play.Do("open ExitGamePanel", "show"));
        Assert.NotSame(first, UIManager.instance.GetPanel("ExitGamePanel"));
    }

    [Fact]
    public void BackKeyClosesTheTopPanelOnly()
    {
        Play.NewPlayer();
        string shown = Play.Do("open NoNetworkAlertView", "open ExitGamePanel", "key Escape", "show");
        Assert.DoesNotContain("[ExitGamePanel]", shown);
        Assert.Contains("[NoNetworkAlertView]", shown);
    }

    [Fact]
    public void MissingPrefabChangesNothing()
    {
        Play.NewPlayer();
        GameObject top = UIManager.instance.GetTopPanel();
        string before = Play.Do("show");
        // Opening a panel with no prefab leaves the shown text and the top panel unchanged.
        Assert.Equal(before, Play.Do("open NoSuchPanel", "show"));
        Assert.Null(UIManager.instance.GetPanel("NoSuchPanel"));
        Assert.Same(top, UIManager.instance.GetTopPanel());
    }

    [Fact]
    public void AlertTipShowsItsTextThenGoes()
    {
        Play.NewPlayer();
        UIManager.instance.showAlertTip("hello");
        Assert.Contains("[tip] hello", Play.Do("show"));
        Play.Do("wait 5");
        Assert.DoesNotContain("[tip] hello", Play.Do("show"));
    }
}
