/*
 * Runs the My Parade AR scene in two modes. Outside Balloon Capture, it loads the user's sorted
 * balloons one bundle at a time, lines them up under a marker-less parent and anchors the row on
 * the floor with the tracker. In Balloon Capture, location proximity events schedule one random
 * balloon after a delay, with a warning first, and a capture allows the next one. Browser panel
 * events clear or rebuild the scene, and OnEnable and OnDisable pair every subscription.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Kudan.AR;
using RenteNor;

public class MyParadeManager : Singleton<MyParadeManager> {
    public event Action OnBalloonDetected;
    public event Action<Transform> OnBalloonSpawned;
    public event Action OnBalloonCaptured;
    [SerializeField]
    private GameObject m_MarkerlessParent;
    [SerializeField]
    private KudanTracker m_Tracker;
    [SerializeField]
    private int m_MinSecondsBetweenBalloons = 120;
    [SerializeField]
    private int m_MaxSecondsBetweenBalloons = 300;
    [SerializeField]
    private ParticleSystem _starsFX;

    /// <summary>
    /// Index of the next entry in DataStorage.MySortedBalloons to load. Load callbacks read it too,
    /// so it only changes between chained loads.
    /// </summary>
    private int balloonIterator = 0;
    /// <summary>
    /// Generation counter that goes up on every My Parade mode change. A load callback from an
    /// older generation returns without spawning.
    /// </summary>
    private int paradeLoad = 0;
    /// <summary>
    /// Set while a capture balloon is pending or present. It blocks further proximity events until
    /// a capture or a mode change clears it.
    /// </summary>
    private bool balloonSpawned = false;
    private Coroutine _coSpawnBalloons;

	// Use this for initialization
	void Start () {
        BalloonBrowserPanel.instance.Hide();
        GameController.instance.m_TopBarInterface.SetActive(true);
        // Applies the current My Parade mode right away instead of waiting for the first mode
        // event.
        _OnMyParadeModeChange();
	}

    void OnEnable(){
        GameController.instance.OnModeChangeRequest += _OnModeChangeRequest;
        GameController.instance.OnMyParadeModeChange += _OnMyParadeModeChange;
        DataStorage.OnBalloonCaptured += _OnBalloonCaptured;

        // browser sub
        BalloonBrowserPanel.instance.OnShow += OnBalloonBrowserShown;
        BalloonBrowserPanel.instance.OnHide += OnBalloonBrowserHidden;

        // loc proximity
        LocationController.OnMacysProximity += StartBalloonCaptureMode;
        LocationController.OnHeraldSquareProximity += StartBalloonCaptureMode;
    }

    void OnDisable(){
        GameController.instance.OnModeChangeRequest -= _OnModeChangeRequest;
        GameController.instance.OnMyParadeModeChange -= _OnMyParadeModeChange;
        DataStorage.OnBalloonCaptured -= _OnBalloonCaptured;
        BalloonBrowserPanel.instance.OnShow -= OnBalloonBrowserShown;
        BalloonBrowserPanel.instance.OnHide -= OnBalloonBrowserHidden;

        LocationController.OnMacysProximity -= StartBalloonCaptureMode;
        LocationController.OnHeraldSquareProximity -= StartBalloonCaptureMode;
    }

    void OnBalloonBrowserHidden()
    {
        _OnMyParadeModeChange();
    }

    void OnBalloonBrowserShown(string obj)
    {
        // Stops any pending capture spawn and removes every balloon. Hiding the browser rebuilds
        // the scene through _OnMyParadeModeChange.
        StopAllCoroutines();
        // Destroy takes effect after the current frame, so childCount stays fixed during the loop
        // and indexing by i reaches every child.
        for (int i = 0; i < m_MarkerlessParent.gameObject.transform.childCount; i++)
        {
            Destroy(m_MarkerlessParent.gameObject.transform.GetChild(i).gameObject);
        }
    }

    void _OnBalloonCaptured(){
        // Lets the next proximity event schedule a new capture balloon.
        balloonSpawned = false;
        if(OnBalloonCaptured != null){
            OnBalloonCaptured();
        }
    }

    void _OnMyParadeModeChange(){
        // Resets the one-balloon flag and stops any pending spawn wait, so switching modes never
        // leaves a spawn queued. A parade still loading is dropped, and the next starts from the first.
        balloonSpawned = false;
        StopAllCoroutines();
        balloonIterator = 0;
        paradeLoad++;

        if(GameController.instance.CurrentMyParadeMode == MyParadeMode.BalloonCapture){
            // WHEN IN BALLOON CAPTURE CLEAN THE PARADE BALLOONS
            for (int i = 0; i < m_MarkerlessParent.gameObject.transform.childCount; i++){
                Destroy(m_MarkerlessParent.gameObject.transform.GetChild(i).gameObject);
            }
        }
        else{
            for (int i = 0; i < m_MarkerlessParent.gameObject.transform.childCount; i++)
            {
                Destroy(m_MarkerlessParent.gameObject.transform.GetChild(i).gameObject);
            }
            // Starts the chain at index 0. Each completed load triggers the next one.
            LoadBalloonParade();
        }


    }

    void _OnModeChangeRequest(){
        // Only the spawn coroutine is stopped here, clearing the one-balloon flag, but bundles are
        // unloaded on every mode change request.
        if(_coSpawnBalloons != null){
            StopCoroutine(_coSpawnBalloons);
            balloonSpawned = false;
        }
        BundleManager.instance.UnloadBundles();
    }

    void LoadBalloonParade(){
        if(balloonIterator < DataStorage.MySortedBalloons.Count){
            // Snapshot of the generation this load belongs to, checked when the callback runs.
            int load = paradeLoad;
            BundleManager.instance.LoadBundle(DataStorage.MySortedBalloons[balloonIterator],(response) =>{
                if(load != paradeLoad){
                    return;
                }
                // Reads balloonIterator when the callback runs. It still names this balloon
                // because the next load only starts after the increment below.
                GameObject balloon = Instantiate<GameObject>(response.LoadAsset<GameObject>("Model_" + DataStorage.MySortedBalloons[balloonIterator]));
                balloon.AddComponent<ParadeBalloonMovemenat>();
                // Parented without keeping world position, so the scale and position below are in
                // the marker-less parent's space.
                balloon.transform.SetParent(m_MarkerlessParent.transform,false);
                if(balloonIterator > 0){
                    balloon.transform.localScale = new Vector3(250,250,250);
                    balloon.transform.Rotate(0,90,0,Space.Self);
                    // Assumes the parent holds only parade balloons in load order, so child index
                    // balloonIterator - 1 is the balloon placed just before this one.
                    balloon.transform.localPosition = CalculatePosition(m_MarkerlessParent.transform.GetChild(balloonIterator - 1),balloon.transform);
                }
                else{
                    balloon.transform.localScale = new Vector3(250,250,250);
                    balloon.transform.localPosition = Vector3.zero;
                    balloon.transform.Rotate(0,90,0,Space.Self);
                }

                balloonIterator ++;
                // At most 11 balloons: loading stops after index 10 or at the end of the sorted
                // list, whichever comes first.
                if(balloonIterator < DataStorage.MySortedBalloons.Count && balloonIterator < 11){
                    LoadBalloonParade();
                }
                else{
                    balloonIterator = 0;
                    Vector3 targetPosition;
                    Quaternion targetRotation;
                    // Once the chain ends, the whole row is anchored at the floor pose and
                    // arbitrary tracking starts.
                    m_Tracker.FloorPlaceGetPose(out targetPosition,out targetRotation);
                    m_Tracker.ArbiTrackStart(targetPosition,targetRotation);
                    m_Tracker.StartTracking();
                    Debug.Log(string.Format("MarkerLess Transform Rot: {0}",m_MarkerlessParent.transform.eulerAngles ));
                }
            });
        }
    }

    Vector3 CalculatePosition(Transform previous, Transform current)
    {
        // Places the current balloon edge to edge after the previous one along local x, using the
        // z extent of each root Renderer's world bounds. Example: previous at x 0 with depth 100
        // and current depth 60 gives x = 0 + 50 + 30 = 80.
        Vector3 prevRendererSize = previous.GetComponent<Renderer>().bounds.size;
        Vector3 currRendererSize = current.GetComponent<Renderer>().bounds.size;
        Vector3 newPos = previous.localPosition + (Vector3.right * prevRendererSize.z * 0.5f) + (Vector3.right * currRendererSize.z * 0.5f);
        // Adds a vertical jitter of up to 3 units along this manager's up direction, so the row is
        // not a straight line.
        newPos = newPos + transform.up * UnityEngine.Random.Range(-3f,3f);
        return newPos;
    }

    void StartBalloonCaptureMode(LocationInfo info, double distance){
        // Both conditions must hold; otherwise the proximity event is ignored.
        if(!balloonSpawned && GameController.instance.CurrentMyParadeMode == MyParadeMode.BalloonCapture ){
            balloonSpawned = true;
            _coSpawnBalloons = StartCoroutine(_SpawnBalloon());
        }
    }
    void WarnUser(){
        if(OnBalloonDetected != null){
        OnBalloonDetected();
    }

    }
    IEnumerator _SpawnBalloon(){
        // CHECK HOW MANY BALLOONS THE USER HAS
        
        if(DataStorage.MyBalloonData.Count < 3)
        {
            // Users with fewer than three balloons are warned at once and get a balloon 5 to 10
            // seconds later.
            if(OnBalloonDetected != null){
                OnBalloonDetected();
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f,10f));
        }
        else{
            int waitTime = UnityEngine.Random.Range(m_MinSecondsBetweenBalloons,m_MaxSecondsBetweenBalloons);
            // The warning comes halfway through the wait; for example, a 200 second wait warns at
            // 100 seconds. Invoke schedules it separately from this coroutine.
            int warnTime = waitTime / 2;
            Invoke("WarnUser", warnTime);
            yield return new WaitForSeconds(waitTime); 
        }

        // Picks uniformly from all balloons. The int overload of Range excludes its upper bound,
        // so the index stays inside a non-empty list.
        int rand = UnityEngine.Random.Range(0,DataStorage.BalloonList.Count);
        BundleManager.instance.LoadBundle(DataStorage.BalloonList[rand].balloonId,(response) =>{
            GameObject balloon = Instantiate<GameObject>(response.LoadAsset<GameObject>("Model_" + DataStorage.BalloonList[rand].balloonId));
            // The capture component receives the star effect and the ID that gets recorded when
            // the user taps the balloon.
            ParadeARBalloon arBal = balloon.AddComponent<ParadeARBalloon>();
            arBal.CaptureEffect = _starsFX;
            arBal.id = DataStorage.BalloonList[rand].balloonId;
            balloon.transform.SetParent(m_MarkerlessParent.transform,false);
            balloon.transform.localScale = new Vector3(250,250,250);
            balloon.transform.localPosition = Vector3.zero;
            Vector3 targetPosition;
            Quaternion targetRotation;
            // Anchors the balloon at the floor pose before tracking starts, then reports the
            // tracker transform to listeners.
            m_Tracker.FloorPlaceGetPose(out targetPosition,out targetRotation);
            m_Tracker.ArbiTrackStart(targetPosition,targetRotation);
            m_Tracker.StartTracking();

            if(OnBalloonSpawned != null){
                OnBalloonSpawned(m_Tracker.transform);
            }
        });
    }
}
