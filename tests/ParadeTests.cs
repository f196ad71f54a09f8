/*
 * Tests the parade mode: which objects each mode shows, the My Parade button toggling between
 * parade and balloon capture, owned balloons lined up and drifting, and balloons that appear near
 * a store and are captured with a tap. Balloons are counted and read as children of
 * MarkerlessParent.
 */
using System;
using Kudan.AR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ParadeTests : SceneTest
{
    private static Transform Markerless()
    {
        return Program.Find("MarkerlessParent").transform;
    }

    [Fact]
    public void ModeConstrainedObjectsFollowTheMode()
    {
        Run("wait 0.1");
        Assert.True(Shown("LiveHistoryUI") && Shown("LiveHistory3D"));
        Assert.False(Shown("MakeHistoryUI") || Shown("MyParade"));
        Run("tap GameController ChangeMode 2");
        Assert.True(Shown("MakeHistoryUI"));
        Assert.False(Shown("LiveHistoryUI") || Shown("MyParade"));
        Run("tap GameController ChangeMode 4");
        Assert.True(Shown("MyParade"));
        Assert.False(Shown("MakeHistoryUI") || Shown("LiveHistory3D"));
    }

    [Fact]
    public void MyParadeButtonTogglesTheModeAndResetsOnModeChange()
    {
        Run("tap GameController ChangeMode 4", "tap MyParadeButton OnPressButton");
        Assert.Equal("MyParadeOn", Get<Image>("MyParadeButton").sprite.name);
        Assert.Equal(MyParadeMode.Parade, GameController.instance.CurrentMyParadeMode);
        Run("tap MyParadeButton OnPressButton");
        Assert.Equal("MyParadeOff", Get<Image>("MyParadeButton").sprite.name);
        Assert.Equal(MyParadeMode.BalloonCapture, GameController.instance.CurrentMyParadeMode);
        // A change back to mode 4 resets the button to off and the mode to balloon capture, even
        // after it was turned on.
        Run("tap MyParadeButton OnPressButton", "tap GameController ChangeMode 4");
        Assert.Equal("MyParadeOff", Get<Image>("MyParadeButton").sprite.name);
        Assert.Equal(MyParadeMode.BalloonCapture, GameController.instance.CurrentMyParadeMode);
    }

    [Fact]
    public void ParadeLinesUpOwnBalloonsThatDrift()
    {
        DataStorage.instance.AddNewPlayerBalloon("101");
        DataStorage.instance.AddNewPlayerBalloon("102");
        // Two presses go to parade and back to capture, so no balloon is placed until the third.
        Run("tap GameController ChangeMode 4", "tap MyParadeButton OnPressButton", "tap MyParadeButton OnPressButton", "wait 0.2");
        Assert.Equal(0, Markerless().childCount);
        Run("tap MyParadeButton OnPressButton", "wait 0.2");
        Assert.Equal(2, Markerless().childCount);
        Transform first = Markerless().GetChild(0), second = Markerless().GetChild(1);
        Assert.Equal("Model_102(Clone)", second.name);
        // Owned balloons are spaced 250 apart, checked to three decimals.
        Assert.Equal(250f, second.localPosition.x - first.localPosition.x, 3);
        Assert.True(Get<KudanTracker>("Tracker").tracking);
        float x = first.localPosition.x;
        Run("wait 1");
        // Precision 0 compares both values rounded to whole units, so one second must move the
        // first balloon about 10 to the left.
        Assert.Equal(x - 10, first.localPosition.x, 0);
    }

    [Fact]
    public void NearAStoreABalloonAppearsOneAtATimeAndATapCapturesIt()
    {
        Run("tap GameController ChangeMode 4", "gps 41.8837 -87.6278", "wait 12");
        Assert.Equal(1, Markerless().childCount);
        GameObject balloon = Markerless().GetChild(0).gameObject;
        string id = balloon.GetComponent<ParadeARBalloon>().id;
        // Moving to Herald Square and waiting 15 seconds must not add a second balloon while one
        // is out.
        Run("gps 40.7502 -73.9877", "wait 15");
        Assert.Equal(1, Markerless().childCount);

        Run("click MarkerlessParent#0", "wait 0.5");
        Assert.Equal(new[] { id }, DataStorage.MySortedBalloons);
        Assert.True(DataStorage.LastBalloonCollected > DateTime.Now.AddMinutes(-1));
        // The captured balloon must be gone and StarsFX must take the first slot.
        Assert.True(balloon == null);
        Assert.Equal("StarsFX(Clone)", Markerless().GetChild(0).name);
        // After 14 more seconds another balloon appears beside the effect.
        Run("wait 14");
        Assert.NotNull(Markerless().GetChild(1).GetComponent<ParadeARBalloon>());
    }

    [Fact]
    public void ModeChangeDuringTheSpawnWaitLetsTheNextReadingSpawn()
    {
        // Leaving mode 4 two seconds into the wait and coming back must still lead to exactly one
        // balloon within 27 seconds.
        Run("tap GameController ChangeMode 4", "gps 41.8837 -87.6278", "wait 2", "tap GameController ChangeMode 2", "tap GameController ChangeMode 4", "wait 27");
        Assert.Equal(1, Markerless().childCount);
    }
}
