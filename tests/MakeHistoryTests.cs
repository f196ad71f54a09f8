/*
 * Tests the Make History flow: choosing between a selfie and the balloon browser, taking and
 * round-cropping a photo, the photo browser, creating and saving a balloon, and sharing a selfie.
 * The constructor switches to mode 2 before each test, as xUnit builds a new instance per test,
 * and photos are found as BalloonSelfie_ files in the Data folder.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MakeHistoryTests : SceneTest
{
    public MakeHistoryTests()
    {
        Run("tap GameController ChangeMode 2");
    }

    private string[] Photos()
    {
        return Directory.GetFiles(Data, "BalloonSelfie_*");
    }

    private static Texture2D BalloonTexture()
    {
        // The balloon material's texture shows which photo balloon creation was handed.
        return ((Material)Scenes.Assets["BalloonMaterial"]).mainTexture;
    }

    [Fact]
    public void BalloonModeSelectLeadsToSelfieOrBrowser()
    {
        Assert.True(Shown("BalloonModeSelectPanel"));
        Run("tap BalloonModeSelectPanel ManageBalloons");
        Assert.True(Shown("BalloonBrowserPanel"));
        Assert.False(Shown("BalloonModeSelectPanel"));
        Run("tap BalloonModeSelectPanel Show", "tap BalloonModeSelectPanel CreateNewBalloon");
        Assert.True(Shown("SelfieInterfacePanel"));
        Assert.False(Shown("BalloonModeSelectPanel"));
    }

    [Fact]
    public void SelfieIsCroppedRoundAndHandedToBalloonCreation()
    {
        Run("tap BalloonModeSelectPanel CreateNewBalloon", "tap SelfieInterfacePanel TakeSelfie");
        Assert.False(Shown("SelfieButton"));
        // The first TakeSelfie only hides the selfie button; the second takes the picture.
        Run("tap SelfieInterfacePanel TakeSelfie", "wait 0.5");
        // LoadImage replaces the 2×2 size with the file's own, and Single also checks that exactly
        // one photo was written.
        var crop = new Texture2D(2, 2);
        crop.LoadImage(File.ReadAllBytes(Photos().Single()));
        Assert.Equal(310, crop.width);
        // Round crop check: corner (0, 0) lies outside the circle of radius 155 centred at (155,
        // 155) in the 310-pixel square, so it is clear, while the centre is opaque.
        Assert.Equal(0f, crop.GetPixel(0, 0).a);
        Assert.Equal(1f, crop.GetPixel(155, 155).a);
        Assert.True(Shown("BalloonCreationPanel"));
        Assert.False(Shown("SelfieInterfacePanel"));
        Assert.Equal(310, BalloonTexture().width);
    }

    [Fact]
    public void SliderSwitchesModesOnceAndThePhotoButtonTakesAPhoto()
    {
        Run("tap MakeHistoryUI OnSliderValueChanged 1");
        Assert.True(Shown("BalloonBrowserPanel"));
        Assert.False(Shown("PhotoButton"));
        // Hiding the browser and sending 1 again must not reopen it, so the mode switches only
        // once per change of value.
        Run("tap BalloonBrowserPanel Hide", "tap MakeHistoryUI OnSliderValueChanged 1");
        Assert.False(Shown("BalloonBrowserPanel"));
        Run("tap MakeHistoryUI OnSliderValueChanged 0");
        Assert.True(Shown("PhotoButton"));

        Run("tap MakeHistoryUI TakePhoto", "wait 0.5");
        Assert.Single(Photos());
        Assert.True(Shown("BalloonCreationPanel"));
        Assert.Equal(310, BalloonTexture().width);
    }

    [Fact]
    public void PhotoBrowserSelectsGoesBackAndTakesANewPhoto()
    {
        Run("tap MakeHistoryUI TakePhoto", "wait 0.5", "tap BalloonCreationPanel GoBack", "tap PhotoBrowserPanel Show", "wait 0.1");
        // Without a selected photo, StartBalloonCreation must not open the creation panel.
        Run("tap PhotoBrowserPanel StartBalloonCreation");
        Assert.False(Shown("BalloonCreationPanel"));
        Run("tap Grid#0 Select");
        Assert.True(Get<Outline>("Grid#0").enabled);
        Assert.Equal(Photos().Single(), Get<PhotoBrowserPanel>("PhotoBrowserPanel").selectedPhotoFilePath);
        Run("tap PhotoBrowserPanel StartBalloonCreation");
        Assert.True(Shown("BalloonCreationPanel"));
        Assert.False(Shown("PhotoBrowserPanel"));

        Run("tap PhotoBrowserPanel Show", "wait 0.1");
        // Showing the browser again must leave one grid cell for the one photo rather than add a
        // second.
        Assert.Equal(1, Program.Find("Grid").transform.childCount);
        Run("tap PhotoBrowserPanel GoBack");
        Assert.True(Shown("BalloonModeSelectPanel"));
        Run("tap PhotoBrowserPanel Show", "tap PhotoBrowserPanel TakeNewPhoto");
        Assert.True(Shown("SelfieInterfacePanel"));
        Assert.False(Shown("PhotoBrowserPanel"));
    }

    [Fact]
    public void BalloonCreationLoadsAnExistingPhotoAndSavesTheBalloon()
    {
        Run("tap MakeHistoryUI TakePhoto", "wait 0.5");
        Texture2D loaded = BalloonTexture();
        // Showing with a path to a file that does not exist must leave the loaded texture as the
        // same object.
        Run("tap BalloonCreationPanel GoBack", "tap BalloonCreationPanel Show " + Path.Combine(Data, "none.png"), "wait 0.1");
        Assert.Same(loaded, BalloonTexture());

        Run("tap BalloonCreationPanel SaveBalloon");
        Assert.False(Shown("BalloonCreationPanel"));
        string id = DataStorage.MyBalloonData.Single().balloonId;
        // With one saved balloon, the MY_BALLOONS preference holds just its id.
        Assert.Equal(id, PlayerPrefs.GetString("MY_BALLOONS"));
    }

    [Fact]
    public void SelfieShareLogsInThenPostsOrGoesToTwitter()
    {
        Run("tap MakeHistoryUI TakePhoto", "wait 0.5");
        string photo = Photos().Single();
        Run("tap SelfieSharePanel Show " + photo, "wait 0.1");
        Assert.Equal(new Rect(0, 0, 310, 310), Get<Image>("Selfie").sprite.rect);
        // The first Facebook share only logs in and keeps the panel; the second posts the photo,
        // whose bytes must match the file written as FacebookPhoto.png.
        Run("tap SelfieSharePanel ShareToFacebook");
        Assert.True(FB.IsLoggedIn);
        Assert.True(Shown("SelfieSharePanel"));
        Run("tap SelfieSharePanel ShareToFacebook");
        Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(Path.Combine(Data, "FacebookPhoto.png")));
        Assert.False(Shown("SelfieSharePanel"));

        Run("tap SelfieSharePanel Show " + photo, "tap SelfieSharePanel ShareToTwitter");
        Assert.False(Shown("SelfieSharePanel"));
    }
}
