/*
 * Checks that one GPS reading raises exactly one proximity event, the band for the closest store,
 * and a Herald Square presence change only for Herald Square bands, then leaves the location
 * service stopped; a second test covers location turned off and a reading that never arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LocationTests : SceneTest
{
    /// <summary>
    /// The London point is far from Herald Square normally but counts as near the store when
    /// useTestLocations is on.
    /// </summary>
    [Theory]
    [InlineData(40.7502, -73.9877, false, "HeraldSquareProximity")]
    [InlineData(40.7700, -73.9800, false, "NearOutsideHeraldSquare")]
    [InlineData(45.5000, -73.6000, false, "FarOutsideHeraldSquare")]
    [InlineData(41.8837, -87.6278, false, "MacysProximity")]
    [InlineData(41.9500, -87.6500, false, "FarOutsideMacys")]
    [InlineData(51.5000, -0.1200, false, "FarOutsideHeraldSquare")]
    [InlineData(51.5000, -0.1200, true, "MacysProximity")]
    public void ReadingRaisesTheClosestStoresBand(double lat, double lon, bool testLocations, string band)
    {
        var heard = new List<string>();
        Action<LocationInfo, double> inside = (i, d) => heard.Add("HeraldSquareProximity"), near = (i, d) => heard.Add("NearOutsideHeraldSquare"),
            far = (i, d) => heard.Add("FarOutsideHeraldSquare"), store = (i, d) => heard.Add("MacysProximity"), farStore = (i, d) => heard.Add("FarOutsideMacys");
        var presence = new List<bool>();
        Action<bool> present = presence.Add;
        LocationController.OnHeraldSquareProximity += inside;
        LocationController.OnNearOutsideHeraldSquare += near;
        LocationController.OnFarOutsideHeraldSquare += far;
        LocationController.OnMacysProximity += store;
        LocationController.OnFarOutsideMacys += farStore;
        DataStorage.OnHeraldSquarePresenceChange += present;
        Scenes.Set(Get<LocationController>("LocationController"), "useTestLocations", testLocations);
        // Invariant formatting keeps a dot as the decimal mark in any culture, so the command
        // reads 40.7502 and not 40,7502.
        Run(FormattableString.Invariant($"gps {lat} {lon}"), "wait 2");
        // The handlers are removed again because the events are static and would otherwise keep
        // adding to this test's lists in later tests.
        LocationController.OnHeraldSquareProximity -= inside;
        LocationController.OnNearOutsideHeraldSquare -= near;
        LocationController.OnFarOutsideHeraldSquare -= far;
        LocationController.OnMacysProximity -= store;
        LocationController.OnFarOutsideMacys -= farStore;
        DataStorage.OnHeraldSquarePresenceChange -= present;

        Assert.Equal(new[] { band }, heard);
        // For example, NearOutsideHeraldSquare must give one presence change of false,
        // HeraldSquareProximity one of true, and MacysProximity none.
        Assert.Equal(band.Contains("HeraldSquare") ? new[] { band == "HeraldSquareProximity" } : new bool[0], presence);
        Assert.Equal(LocationServiceStatus.Stopped, Input.location.status);
    }

    [Fact]
    public void LocationOffOrNoFixEndsTheReading()
    {
        Run("gps off", "wait 1");
        Assert.Contains("User doesn't have location services enabled.", Log.ToString());
        Input.location.isEnabledByUser = true;
        // With location enabled but no fix, 31 seconds of waiting must end in a time-out.
        Run("wait 31");
        Assert.Contains("Timed out", Log.ToString());
    }
}
