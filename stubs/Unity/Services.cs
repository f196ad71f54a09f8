// Stand-in for the Unity engine's services (a host program no registry serves): time, log, screen,
// PlayerPrefs kept in a file, the application's folders and screenshots, and the device's input, which
// the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }

        public static void LogException(Exception exception) { LogError(exception); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Resources
    {
        // Nothing is held beyond what the scripts reference.
        public static void UnloadUnusedAssets()
        {
        }
    }

    // Kept in a file under persistentDataPath, so a value lasts from one run to the next.
    public static class PlayerPrefs
    {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Load()
        {
            return !File.Exists(FilePath) ? new Dictionary<string, string>()
                : File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue = 0) { return int.Parse(GetString(key, defaultValue.ToString())); }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static string persistentDataPath = "";
        public static string streamingAssetsPath = "";

        // At the end of the frame: there is no renderer, so the frame is blank (opaque black).
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Host.endOfFrame.Add(() =>
            {
                var frame = new Texture2D(Screen.width * superSize, Screen.height * superSize);
                frame.Fill(new Color(0, 0, 0, 1));
                File.WriteAllBytes(persistentDataPath + filename, frame.EncodeToPNG());
            });
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public enum KeyCode { Escape }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    public static class Input
    {
        public static readonly LocationService location = new LocationService();
        public static readonly Compass compass = new Compass();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        // The host presses a key for the next frame (Android's back button is Escape).
        public static void Press(KeyCode key) { keys.Add(key); }
    }

    // The device's GPS: Initializing after Start, Running once the host has given it a reading.
    public class LocationService
    {
        public bool isEnabledByUser = true;
        public bool hasFix;
        public LocationServiceStatus status;
        public LocationInfo lastData;

        public void Start() { status = isEnabledByUser ? LocationServiceStatus.Initializing : LocationServiceStatus.Failed; }

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }

        public void Stop() { status = LocationServiceStatus.Stopped; }

        internal void Tick()
        {
            if (status == LocationServiceStatus.Initializing && hasFix)
            {
                status = LocationServiceStatus.Running;
            }
        }
    }

    public class Compass
    {
        public float trueHeading;
    }
}
