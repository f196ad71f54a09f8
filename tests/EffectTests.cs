/*
 * Tests the post-processing fades and flash over time, beacon id remapping, the screen rect of a
 * RectTransform under two canvas modes, and how PostProccessing.Instance finds its scene object or
 * logs that none exists.
 */
using System.Collections.Generic;
using Kino;
using RenteNor.Extensions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void FadesAndFlashRunBetweenTheSettings()
    {
        AnalogGlitch glitch = Get<AnalogGlitch>("PostProcessing");
        // Half a second into a one-second fade the jitter must lie between 0.2 and 0.3, part way
        // to its end value of 0.5, which it must hold once the fade is over.
        Run("tap PostProcessing FadeIn 1", "wait 0.5");
        Assert.InRange(glitch.scanLineJitter, 0.2f, 0.3f);
        Run("wait 0.6");
        Assert.Equal(0.5f, glitch.scanLineJitter);
        Run("tap PostProcessing FadeOut 1", "wait 1.1");
        Assert.Equal(0f, glitch.scanLineJitter);

        // The flash must likewise be mid-way at half a second, with the threshold between 0.6 and
        // 0.9, and settle at 1.5 with no color drift.
        Run("tap PostProcessing Flash 1", "wait 0.5");
        Assert.InRange(Get<BloomOptimized>("PostProcessing").threshold, 0.6f, 0.9f);
        Run("wait 0.6");
        Assert.Equal(1.5f, Get<BloomOptimized>("PostProcessing").threshold);
        Assert.Equal(0f, glitch.colorDrift);
    }

    [Fact]
    public void BeaconIdsAreRemapped()
    {
        var beacons = (BeaconRemapping)Scenes.Assets["BeaconRemapping"];
        Assert.Equal("3", beacons.GetMappedId("1001"));
        // An unknown id throws rather than giving null.
        Assert.Throws<KeyNotFoundException>(() => beacons.GetMappedId("9999"));
    }

    [Fact]
    public void ScreenRectIsMeasuredFromTheTop()
    {
        RectTransform rect = Get<RectTransform>("Content");
        rect.localPosition = new Vector3(540, 960, 0);
        rect.sizeDelta = new Vector2(1000, 200);
        foreach (RenderMode mode in new[] { RenderMode.ScreenSpaceOverlay, RenderMode.ScreenSpaceCamera })
        {
            Get<Canvas>("Canvas").renderMode = mode;
            // x of 40 is the center's 540 less half the 1000 width, y of 860 is 100 under the 960
            // center, and both modes must give the same rect.
            Rect r = rect.GetScreenRect(Get<Canvas>("Canvas"));
            Assert.Equal(new[] { 40f, 860f, 1000f, 200f }, new[] { r.x, r.y, r.width, r.height });
        }
    }

    [Fact]
    public void SingletonFindsTheSceneInstanceOrLogsItsAbsence()
    {
        Assert.Same(Get<PostProccessing>("PostProcessing"), PostProccessing.Instance);
        Run("load Title");
        Assert.True(PostProccessing.Instance == null);
        Assert.Contains("An instance of PostProccessing is needed in scene", Log.ToString());
    }
}
