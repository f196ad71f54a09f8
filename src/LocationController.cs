/*
 * Checks on a repeating timer how far the device is from a list of store coordinates read from
 * JSON, and raises static events describing the result. Update starts the UpdateLocation coroutine
 * once updateLocationFrequency seconds have passed since the last run began. Each run starts the
 * location service, waits for it and finds the nearest included store by great-circle distance. It
 * then picks events by distance bands in kilometres and stops the service. The store with id "3"
 * has three bands of its own; any other nearest store has two.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

public class LocationController : MonoBehaviour
{
    /// <summary>
    /// JSON array of Coordinates objects, deserialized in Start.
    /// </summary>
    [SerializeField] private TextAsset _storesText;
    /// <summary>
    /// When false, the store with id "-1" is skipped in the nearest-store search.
    /// </summary>
    [SerializeField] private bool useTestLocations;

    private float lastUpdate;

    [SerializeField]
    private float herldSquareLat = 40.75026f;
    [SerializeField]
    private float herldSquareLong = -73.98772f;

    /// <summary>
    /// Seconds between runs; also the most seconds a run waits for the service to initialize.
    /// Raised to 1800 in the far case.
    /// </summary>
    [SerializeField]
    private float updateLocationFrequency = 15f;
    
    [SerializeField]
    private float gateHeraldSquare = 0.25f;

    /// <summary>
    /// Upper bound, in kilometres, of the near band around store 3; distances beyond it are far.
    /// </summary>
    [SerializeField]
    private float gateOutsideHeraldSquare = 500f;

    private List<Coordinates> authorizedCoordinates = new List<Coordinates>();

    /// <summary>
    /// Listeners receive the raw location reading and the distance in kilometres.
    /// </summary>
    public static event Action<LocationInfo, double> OnHeraldSquareProximity;
    public static event Action<LocationInfo, double> OnFarOutsideHeraldSquare;
    public static event Action<LocationInfo, double> OnNearOutsideHeraldSquare;

    public static event Action<LocationInfo, double> OnMacysProximity;
    public static event Action<LocationInfo, double> OnFarOutsideMacys;
    public static event Action<LocationInfo, double> OnNearOutsideMacys;

    // Use this for initialization
    void Start ()
    {
        //Load the stores json into our list
        authorizedCoordinates = JsonConvert.DeserializeObject<List<Coordinates>>(_storesText.text);
        StartCoroutine(UpdateLocation());
    }

    private void TestArrive()
    {
        // Raises the arrival event with a default LocationInfo and distance 0, so listeners can be
        // driven without a real reading.
        OnHeraldSquareProximity(new LocationInfo(), 0f);
    }

    private void TestLeave()
    {
        OnNearOutsideHeraldSquare(new LocationInfo(), 0f);
    }

    private IEnumerator UpdateLocation()
    {
        //set our update time
        lastUpdate = Time.time;

        // lastUpdate is stamped before any early exit, so Update waits a full interval before
        // retrying even when location is off or fails.
        if (!Input.location.isEnabledByUser)
        {
            Debug.Log("User doesn't have location services enabled.");
            yield break;
        }
        
        Input.location.Start();

        // Wait until service initializes
        float maxWait = updateLocationFrequency;
        // Polls once a second, at most updateLocationFrequency times: with the default 15, the
        // service gets about 15 seconds to leave Initializing.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        // Service didn't initialize in given time
        if (maxWait < 1)
        {
            // The run is judged timed out whenever the countdown has reached 0, whatever the
            // status is by then.
            print("Timed out");
            Input.location.Stop();
            yield break;
        }

        // Connection has failed
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            print("Unable to determine device location");
            Input.location.Stop();
            yield break;
        }
        else
        {

            // closest starts at 0, which the loop reads as no store chosen yet, so the first
            // included store is always taken.
            double closest = 0f;
            Coordinates coMe = new Coordinates();
            Coordinates coClosest = new Coordinates();

            //begin by getting our current location
            coMe.latitude = Input.location.lastData.latitude;
            coMe.longitude = Input.location.lastData.longitude;

            // Reflects only the final nearest store, because it is rewritten whenever a nearer
            // store replaces the previous one.
            bool closestToHeraldSquare = false;
            //now lets get the closest store to us
            foreach (Coordinates coStore in authorizedCoordinates)
            {
                //If we're not in proto mode, we need to exclude the -1 beacon store
                if (!useTestLocations && coStore.storeId == "-1")
                    continue;
                //get the distance
                double distance = coMe.DistanceTo(coStore, UnitOfLength.Kilometers);

                //set our closest if it's the first iteration or if it's closer than the last
                if (closest == 0 || distance < closest)
                {
                    // Only a strictly nearer store wins, so on a tie the earlier store in the list
                    // stays.
                    closest = distance;
                    coClosest = coStore;
                    //if this is our closest, do we show info for Herald Square vs the ambient Macys?
                    if (coClosest.storeId == "3")
                    {
                        closestToHeraldSquare = true;
                    }
                    else
                    {
                        closestToHeraldSquare = false;
                    }
                }
            }

            //Now we have our closest store and our current lat/long. We can start to send beacon messages accordingly

            Debug.Log(String.Format("Our location of {0}, {1}, is closest to {2}, {3}", coMe.latitude, coMe.longitude, coClosest.latitude, coClosest.longitude));

            // Herald Square bands in km: below 0.25 is inside, strictly between 0.25 and 500 is
            // near, and anything else, including exactly 0.25, is far. For example, 3 km raises
            // OnNearOutsideHeraldSquare.
            if (closestToHeraldSquare)
            {
                

                //default messaging if we're at the store
                if (closest < gateHeraldSquare)
                {
                    Debug.Log(String.Format("You're inside Herald Square!"));
                    if(OnHeraldSquareProximity != null)
                        OnHeraldSquareProximity(Input.location.lastData, closest);
                }
                else if (closest > gateHeraldSquare && closest < gateOutsideHeraldSquare)
                {
                    Debug.Log(String.Format("You're not far from Herald Square!"));
                    if (OnNearOutsideHeraldSquare != null)
                        OnNearOutsideHeraldSquare(Input.location.lastData, closest);
                }
                else
                {
                    Debug.Log(String.Format("You're never going to get to Herald Square!"));
                    if (OnFarOutsideHeraldSquare != null)
                    {
                        OnFarOutsideHeraldSquare(Input.location.lastData, closest);
                        // Lengthens later intervals to 30 minutes; this happens only when a far
                        // listener is subscribed, and nothing in this class sets it back.
                        updateLocationFrequency = 1800f;    //lets only keep track of this is the guys really far away
                    }
                }
            }
            else
            {
                //default messaging if we're at the store
                if (closest < gateHeraldSquare)
                {
                    // With no store included, closest is still 0 and coClosest is a default
                    // Coordinates, so this event fires with distance 0.
                    Debug.Log(String.Format("You're really close to the Ixdaria's store id {0}", coClosest.storeId));
                    if (OnMacysProximity != null)
                        OnMacysProximity(Input.location.lastData, closest);
                }
                else
                {
                    // Other stores have no near band: everything at or beyond 0.25 km raises the
                    // far event.
                    if (OnFarOutsideMacys != null)
                        OnFarOutsideMacys(Input.location.lastData, closest);
                }
            }


            // The service is stopped after each reading and restarted by the next run.
            Input.location.Stop();
        }
    }

    private void Update()
    {
        // Checked every frame; a started run stamps lastUpdate before its first yield, so only one
        // run starts per interval.
        if(Time.time >= lastUpdate + updateLocationFrequency)
        {
            StartCoroutine(UpdateLocation());
        }
    }

}




[System.Serializable]
public class Coordinates
{
    public string address;
    public double latitude;
    public double longitude;
    /// <summary>
    /// Compared as text with "-1" and "3" by LocationController.
    /// </summary>
    public string storeId;
}

/// <summary>
/// Calculators for two sets of coordinates
/// </summary>
public static class CoordinatesDistanceExtensions
{

    /// <summary>
    /// Shorthand that returns kilometres.
    /// </summary>
    public static double DistanceTo(this Coordinates baseCoordinates, Coordinates targetCoordinates)
    {
        return DistanceTo(baseCoordinates, targetCoordinates, UnitOfLength.Kilometers);
    }

    public static double DistanceTo(this Coordinates baseCoordinates, Coordinates targetCoordinates, UnitOfLength unitOfLength)
    {
        // Spherical law of cosines: the cosine of the central angle is sin(lat1)sin(lat2) +
        // cos(lat1)cos(lat2)cos(delta longitude), all in radians.
        var baseRad = Math.PI * baseCoordinates.latitude / 180;
        var targetRad = Math.PI * targetCoordinates.latitude / 180;
        var theta = baseCoordinates.longitude - targetCoordinates.longitude;
        var thetaRad = Math.PI * theta / 180;

        double dist =
            Math.Sin(baseRad) * Math.Sin(targetRad) + Math.Cos(baseRad) *
            Math.Cos(targetRad) * Math.Cos(thetaRad);
        dist = Math.Acos(dist);

        // Converts the central angle to degrees, then uses 60 nautical miles per degree times
        // 1.1515 statute miles per nautical mile. One degree of latitude gives 60 × 1.1515 = 69.09
        // miles, about 111.2 km after conversion.
        dist = dist * 180 / Math.PI;
        dist = dist * 60 * 1.1515;

        return unitOfLength.ConvertFromMiles(dist);
    }
}

public class UnitOfLength
{
    private readonly double _fromMilesFactor;

    /// <summary>
    /// The private constructor limits units to the static instances below, each holding its factor
    /// from miles.
    /// </summary>
    private UnitOfLength(double fromMilesFactor)
    {
        _fromMilesFactor = fromMilesFactor;
    }

    public static UnitOfLength Kilometers = new UnitOfLength(1.609344);
    public static UnitOfLength NauticalMiles = new UnitOfLength(0.8684);
    public static UnitOfLength Miles = new UnitOfLength(1);

    public double ConvertFromMiles(double input)
    {
        // Multiplies miles by the unit's factor: 10 miles in Kilometers gives 16.09344.
        return input * _fromMilesFactor;
    }
}
