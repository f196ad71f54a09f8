/*
 * Tests the Live History screens through scene commands: the mode select panel and the Herald
 * Square button that a GPS reading there brings up, the era panel and the movie it starts, the era
 * slider, and the location, compass and gyro readouts.
 */
using UnityEngine;
using Xunit;

public class LiveHistoryTests : SceneTest
{
    [Fact]
    public void ViewModesHeraldSquareButtonAndBackButton()
    {
        Run("tap ModeSelectPanel Show");
        Assert.False(Shown("HeraldSquareButton"));
        Run("gps 40.7502 -73.9877", "wait 2");
        Assert.True(Shown("HeraldSquareButton"));
        Run("tap ModeSelectPanel SelectHeraldSquareViewMode");
        Assert.Equal(LiveHistoryViewMode.HERALD_SQUARE, GameController.instance.CurrentHistoryViewMode);
        Assert.True(Shown("GyroCamera"));
        Assert.False(Shown("ModeSelectPanel"));

        Run("tap ModeSelectPanel Show", "tap ModeSelectPanel SelectVRViewMode");
        Assert.False(Shown("GyroCamera"));
        // Back closes the shown panel; after a further back, a change to mode 1 also closes it.
        Run("tap ModeSelectPanel Show", "back");
        Assert.False(Shown("ModeSelectPanel"));
        Run("back", "tap ModeSelectPanel Show", "tap GameController ChangeMode 1");
        Assert.False(Shown("ModeSelectPanel"));
    }

    [Fact]
    public void EraPanelThenVideoPlaysWhenReadyAndHomeGoesToTitle()
    {
        Run("tap LiveHistoryUI SetMode 1");
        Assert.True(Shown("EraSelectPanel"));
        MediaPlayerCtrl movie = Get<MediaPlayerCtrl>("MovieSphere");
        Run("tap LiveHistoryUI SetEra 2");
        Assert.Equal("testvideo2.mp4", movie.fileName);
        Assert.True(movie.playing);
        Run("tap LiveHistoryUI GoHome");
        Assert.NotNull(PopupManager.instance);
    }

    [Fact]
    public void SliderPicksTheEra()
    {
        Run("slide EraSlider 2");
        Assert.Contains("CHANGE MODE TO:ERA_1980S", Log.ToString());
    }

    [Fact]
    public void ReadoutsShowLocationCompassAndGyro()
    {
        Run("gps 40.7502 -73.9877", "compass 123.5");
        // Euler(10, 20, 30) reads back through the stub's eulerAngles, rounded to four decimals,
        // as 10, 20 and 30, which the Gyro text must show to one decimal.
        Program.Find("GyroCamera").transform.rotation = Quaternion.Euler(10, 20, 30);
        Run("wait 0.1");
        Assert.Equal("LATITUDE: 40.7502", Text("Latitude"));
        Assert.Equal("LONGITUDE: -73.9877", Text("Longitude"));
        Assert.Equal("STATUS: Running", Text("Status"));
        Assert.Equal("Heading: 123.5", Text("Heading"));
        Assert.Equal("Gyro: (10.0, 20.0, 30.0)", Text("Gyro"));
    }
}
