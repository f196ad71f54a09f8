/*
 * Tests the balloon browser by seeding DataStorage with owned balloons, a saved order and the
 * server list, then opening the browser through scene commands run by the SceneTest base and
 * checking the entries, texts and shown objects. OpenBrowser registers any owned ids before it
 * taps mode 2 and slides ModeSlider to 1, so every seed must be in place before it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BrowserTests : SceneTest
{
    private static void OpenBrowser(params string[] owned)
    {
        foreach (string id in owned)
        {
            DataStorage.instance.AddNewPlayerBalloon(id);
        }
        Run("tap GameController ChangeMode 2", "slide ModeSlider 1");
    }

    [Fact]
    public void ListsOwnInSavedOrderThenOthersAppendsServerOnesAndWarnsOnce()
    {
        // Expected order: owned 104 and 102 as MySortedBalloons lists them, then 103, then 101 and
        // 105; the 102 that BalloonList also holds does not give a second entry.
        DataStorage.instance.AddNewPlayerBalloon("102");
        DataStorage.instance.AddNewPlayerBalloon("104");
        DataStorage.MySortedBalloons = new List<string> { "104", "102" };
        DataStorage.BalloonList = new List<BalloonData> { new BalloonData { balloonId = "103" }, new BalloonData { balloonId = "102" } };
        OpenBrowser();
        Assert.Equal(new[] { "104", "102", "103", "101", "105" }, Entries());
        Assert.Equal("2", Text("Content#1#0"));
        Assert.True(Shown("Content#1#1"));
        Assert.False(Shown("Content#2#1"));
        Assert.True(Shown("BalloonWarning"));
        Assert.False(Shown("BottomBar"));

        // Hiding the warning by hand, then sliding away and back, must not raise it again, and the
        // list must still hold five entries rather than a second set.
        Program.Find("BalloonWarning").SetActive(false);
        Run("slide ModeSlider 0", "slide ModeSlider 2");
        Assert.False(Shown("BalloonWarning"));
        Assert.Equal(5, Entries().Count);
    }

    [Fact]
    public void ShorterSavedOrderKeepsTheRestInPlace()
    {
        // Worked case: the saved order names one id, so the expected c, b, c has c only in slot 0
        // while slots 1 and 2 keep b and c from MyBalloonData, and a drops out.
        DataStorage.MyBalloonData = new List<BalloonData> { new BalloonData { balloonId = "a" }, new BalloonData { balloonId = "b" }, new BalloonData { balloonId = "c" } };
        DataStorage.MySortedBalloons = new List<string> { "c" };
        OpenBrowser();
        Assert.Equal(new[] { "c", "b", "c" }, Entries().GetRange(0, 3));
    }

    [Fact]
    public void PreviewsATappedBalloonAndKeepsItWhenItsBundleCannotBeHad()
    {
        OpenBrowser("104");
        Run("click Content#0", "wait 0.1");
        Assert.Equal("Preview_104(Clone)", Get<UnityEngine.UI.Image>("Preview").sprite.name);

        // With 104 and then missing owned and no saved order, entry 1 is missing, whose bundle
        // fails to load, so the earlier preview must stay and the failure must be logged.
        DataStorage.instance.AddNewPlayerBalloon("missing");
        Run("slide ModeSlider 0", "slide ModeSlider 1", "click Content#1", "wait 0.1");
        Assert.Equal("Preview_104(Clone)", Get<UnityEngine.UI.Image>("Preview").sprite.name);
        Assert.Contains("Bundle missing not loaded", Log.ToString());
    }

    [Fact]
    public void DraggedOwnedEntryMovesAndTheSavedOrderLasts()
    {
        OpenBrowser("101", "102", "103");
        // Dragging entry 2, the owned 103, 400 to the left brings it first, while the drag of
        // entry 4, 105, which is not owned, changes nothing.
        Run("drag Content#2 -400", "drag Content#4 -400", "tap BalloonBrowserPanel SaveBalloonOrder");
        Assert.Equal(new[] { "103", "101", "102", "104", "105" }, Entries());

        // After Main is loaded again, the saved order holds only the three owned ids, in their
        // dragged order.
        Run("load Main", "wait 0.1");
        Assert.Equal(new[] { "103", "101", "102" }, DataStorage.MySortedBalloons);
    }

    [Fact]
    public void ScrollsOnePageEachWay()
    {
        // Twenty server ids, 100 to 119, as i is written with two digits after a leading 1.
        DataStorage.BalloonList = new List<BalloonData>();
        for (int i = 0; i < 20; i++)
        {
            DataStorage.BalloonList.Add(new BalloonData { balloonId = "1" + i.ToString("00") });
        }
        OpenBrowser();
        RectTransform content = Get<RectTransform>("Content");
        // Right reaches a pivot of 1, left returns to 0.5, and a second right from 1 stays at 1,
        // so paging stops at the end.
        Run("tap BalloonBrowserPanel ScrollRight", "wait 0.5");
        Assert.Equal(1f, content.pivot.x);
        Run("tap BalloonBrowserPanel ScrollLeft", "wait 0.5");
        Assert.Equal(0.5f, content.pivot.x);
        Run("tap BalloonBrowserPanel ScrollRight", "wait 0.5", "tap BalloonBrowserPanel ScrollRight", "wait 0.5");
        Assert.Equal(1f, content.pivot.x);
    }

    [Fact]
    public void GoesToParade()
    {
        OpenBrowser();
        Run("tap BalloonBrowserPanel GoToParade");
        Assert.False(Shown("BalloonBrowserPanel"));
        Assert.True(Shown("BottomBar"));
        Assert.True(Shown("TopBar"));
        Assert.Empty(Entries());
    }
}
