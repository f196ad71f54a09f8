// Stand-ins for the plug-ins that src/ uses and no registry serves: the Kudan AR tracker (a tracking
// device's SDK), Kino's AnalogGlitch and the standard assets' BloomOptimized (image effects with no
// renderer behind them), the MediaPlayerCtrl video player (no decoder) and the Facebook SDK (a sign-in and
// posting service: it logs in without a network and keeps a posted photo in persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Kudan.AR
{
    public class KudanTracker : MonoBehaviour
    {
        public Vector3 anchorPosition;
        public Quaternion anchorRotation;
        public bool tracking;

        // The tracker's own pose.
        public void FloorPlaceGetPose(out Vector3 position, out Quaternion orientation)
        {
            position = transform.position;
            orientation = transform.rotation;
        }

        public void ArbiTrackStart(Vector3 position, Quaternion orientation)
        {
            anchorPosition = position;
            anchorRotation = orientation;
        }

        public void StartTracking()
        {
            tracking = true;
        }
    }
}

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
        public float scanLineJitter, verticalJump, horizontalShake, colorDrift;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        public float threshold;
    }
}

// A file under streamingAssetsPath becomes ready on a later frame; then OnReady is called.
public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoReady();

    public VideoReady OnReady;
    public string fileName;
    public bool ready, playing;
    private bool loading;

    public void Load(string strFileName)
    {
        ready = playing = loading = false;
        fileName = strFileName;
        if (File.Exists(Path.Combine(Application.streamingAssetsPath, strFileName)))
        {
            loading = true;
        }
        else
        {
            Debug.LogError("MediaPlayerCtrl: no video " + strFileName);
        }
    }

    void Update()
    {
        if (loading)
        {
            loading = false;
            ready = true;
            if (OnReady != null)
            {
                OnReady();
            }
        }
    }

    public void Play()
    {
        playing = ready;
        Debug.Log("MediaPlayerCtrl: playing " + fileName + ": " + playing);
    }
}

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public static class FB
    {
        private class Result : IResult
        {
            public string Error { get; set; }
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
        {
            IsLoggedIn = true;
            callback(new Result());
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback, WWWForm formData)
        {
            if (!IsLoggedIn)
            {
                callback(new Result { Error = "not logged in" });
                return;
            }
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "FacebookPhoto.png"), formData.files.Values.First());
            callback(new Result());
        }
    }
}
