using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The app's balloons from the balloon server, the player's own balloons and their order (kept in
/// PlayerPrefs), and the player's presence at Herald Square.
/// </summary>
public class DataStorage : MonoBehaviour
{
    private const string MY_BALLOONS_KEY = "MY_BALLOONS";

    public static DataStorage instance;
    public static List<BalloonData> BalloonList = new List<BalloonData>();
    public static List<BalloonData> MyBalloonData = new List<BalloonData>();
    public static DateTime LastBalloonCollected;

    public static event Action OnBalloonCaptured;
    public static event Action<bool> OnHeraldSquarePresenceChange;

    private static List<string> m_mySortedBalloons = new List<string>();

    [SerializeField]
    private string m_BalloonListUrl;

    /// <summary>
    /// The player's balloon ids in their order; setting it saves it.
    /// </summary>
    public static List<string> MySortedBalloons
    {
        get { return m_mySortedBalloons; }
        set
        {
            m_mySortedBalloons = value;
            PlayerPrefs.SetString(MY_BALLOONS_KEY, string.Join(",", value));
        }
    }

    void Awake()
    {
        instance = this;
        string saved = PlayerPrefs.GetString(MY_BALLOONS_KEY, "");
        m_mySortedBalloons = new List<string>(saved.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        MyBalloonData = m_mySortedBalloons.ConvertAll(id => new BalloonData { balloonId = id });
    }

    void Start()
    {
        GetAppBalloonData((balloons) => Debug.Log(string.Format("{0} balloons on the server.", balloons.Count)));
    }

    void OnEnable()
    {
        LocationController.OnHeraldSquareProximity += _OnHeraldSquareArrive;
        LocationController.OnNearOutsideHeraldSquare += _OnHeraldSquareLeave;
        LocationController.OnFarOutsideHeraldSquare += _OnHeraldSquareLeave;
    }

    void OnDisable()
    {
        LocationController.OnHeraldSquareProximity -= _OnHeraldSquareArrive;
        LocationController.OnNearOutsideHeraldSquare -= _OnHeraldSquareLeave;
        LocationController.OnFarOutsideHeraldSquare -= _OnHeraldSquareLeave;
    }

    private void _OnHeraldSquareArrive(LocationInfo info, double distance)
    {
        if (OnHeraldSquarePresenceChange != null)
        {
            OnHeraldSquarePresenceChange(true);
        }
    }

    private void _OnHeraldSquareLeave(LocationInfo info, double distance)
    {
        if (OnHeraldSquarePresenceChange != null)
        {
            OnHeraldSquarePresenceChange(false);
        }
    }

    /// <summary>
    /// Reads the balloon list from the server, keeps it as BalloonList and hands it on. An error is logged
    /// and nothing is handed on.
    /// </summary>
    public void GetAppBalloonData(Action<List<BalloonData>> callback)
    {
        StartCoroutine(_GetAppBalloonData(callback));
    }

    private IEnumerator _GetAppBalloonData(Action<List<BalloonData>> callback)
    {
        WWW request = new WWW(m_BalloonListUrl);
        yield return request;
        if (request.error != null)
        {
            Debug.LogError("Balloon list not loaded: " + request.error);
            yield break;
        }
        BalloonList = JsonConvert.DeserializeObject<List<BalloonData>>(request.text);
        callback(BalloonList);
    }

    /// <summary>
    /// Adds the balloon to the player's own once and flags it as new in the browser.
    /// </summary>
    public void AddNewPlayerBalloon(string id)
    {
        if (!MySortedBalloons.Contains(id))
        {
            MyBalloonData.Add(new BalloonData { balloonId = id });
            MySortedBalloons = new List<string>(MySortedBalloons) { id };
        }
        BalloonBrowserPanel.instance.m_newBalloonIDs.Add(id);
        if (OnBalloonCaptured != null)
        {
            OnBalloonCaptured();
        }
    }
}
