// Stand-in for the Unity engine's player loop; the host's side of it is not Unity's API: the host calls
// Frame once a frame and registers the scene builders that SceneManager.LoadScene runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        internal static string pendingScene;
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static int frameCount;

        public static GameObject[] Objects { get { return GameObject.all.ToArray(); } }

        // One frame: time, Start, Update, coroutines and invokes, then the end-of-frame work.
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.location.Tick();
            foreach (MonoBehaviour b in Scripts())
            {
                if (b.isOn && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Scripts())
            {
                if (b.isOn && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.stopped && c.frame < frameCount && Time.time >= c.resumeAt)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (KeyValuePair<float, Action> invoke in invokes.FindAll(i => Time.time >= i.Key))
            {
                invokes.Remove(invoke);
                invoke.Value();
            }
            endOfFrame.ForEach(a => a());
            endOfFrame.Clear();
            while (pendingDestroy.Count > 0)
            {
                GameObject[] doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                Array.ForEach(doomed, g => g.DestroyNow());
            }
            Input.keys.Clear();
            string scene = pendingScene;
            pendingScene = null;
            Action build;
            if (scene != null && Scenes.TryGetValue(scene, out build))
            {
                Clear();
                build();
            }
            else if (scene != null)
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded.");
            }
        }

        // Destroys every object of the current scene, as loading another scene does.
        public static void Clear()
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                if (g.transform.parent == null)
                {
                    g.DestroyNow();
                }
            }
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            endOfFrame.Clear();
        }

        // Calls a script's message (Awake, Start, ...) by name; an exception is logged and the frame goes on.
        public static void Send(object target, string message)
        {
            MethodInfo m = Find(target.GetType(), message);
            try
            {
                if (m != null)
                {
                    m.Invoke(target, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // The most derived declaration of the name.
        internal static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name);
                }
                methods[key] = m;
            }
            return m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    // Only a WaitForSeconds delays the next step in this stub, and a yielded
                    // Coroutine or any other value resumes on the next frame. In Unity, yielding a
                    // Coroutine waits until that coroutine has finished.
                    var wait = c.routine.Current as WaitForSeconds;
                    c.frame = frameCount;
                    c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.stopped = true;
        }

        private static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.all.ToArray())
            {
                list.AddRange(g.GetComponents<MonoBehaviour>());
            }
            return list;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int frame;
        internal float resumeAt;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame: the current scene's objects are destroyed and the named one is built.
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
