// The start: does Unity's part. It loads "Title", then reads commands, one a line, from standard input and
// runs a frame after each (the README lists them). Debug.Log goes to standard output.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using RenteNor.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        Scenes.Setup(args.Length > 0 ? args[0] : Path.Combine(Scenes.Root, "persistent"));
        SceneManager.LoadScene("Title");
        Host.Frame(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    // Runs one command, then a frame.
    public static void Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "load":
                    SceneManager.LoadScene(w[1]);
                    break;
                case "tap":
                    Tap(w[1], w[2], w.Length > 3 ? w[3] : null);
                    break;
                case "click":
                    Array.ForEach(Find(w[1]).GetComponents<IPointerClickHandler>(), h => h.OnPointerClick(new PointerEventData()));
                    break;
                case "drag":
                    Drag(Find(w[1]), Number(w[2]));
                    break;
                case "slide":
                    Find(w[1]).GetComponent<Slider>().value = Number(w[2]);
                    break;
                case "back":
                    Input.Press(KeyCode.Escape);
                    break;
                case "gps":
                    Input.location.isEnabledByUser = w[1] != "off";
                    if (w[1] != "off")
                    {
                        Input.location.hasFix = true;
                        Input.location.lastData = new LocationInfo { latitude = Number(w[1]), longitude = Number(w[2]) };
                    }
                    break;
                case "compass":
                    Input.compass.trueHeading = Number(w[1]);
                    break;
                case "wait":
                    for (int i = 1; i < Math.Round(Number(w[1]) / FrameTime); i++)
                    {
                        Host.Frame(FrameTime);
                    }
                    break;
                case "print":
                    Console.Write(Print());
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("ERROR: " + (e.InnerException ?? e).Message);
        }
        Host.Frame(FrameTime);
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // An object by name, or "Name#i" for its i-th child.
    public static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            return Find(name.Substring(0, hash)).transform.GetChild(int.Parse(name.Substring(hash + 1))).gameObject;
        }
        GameObject found = Host.Objects.FirstOrDefault(g => g.name == name);
        if (found == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return found;
    }

    // Calls a public method of the object's components (or of a named asset), as a button does.
    private static void Tap(string target, string method, string arg)
    {
        UnityEngine.Object asset;
        object[] targets = Scenes.Assets.TryGetValue(target, out asset) ? new object[] { asset } : Find(target).GetComponents<Component>();
        foreach (object t in targets)
        {
            MethodInfo m = t.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m != null)
            {
                Type p = arg == null ? null : m.GetParameters()[0].ParameterType;
                object result = m.Invoke(t, arg == null ? null : new[] { p.IsEnum ? Enum.Parse(p, arg) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) });
                if (m.ReturnType != typeof(void))
                {
                    Console.WriteLine(result);
                }
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + target);
    }

    // Presses in the middle of the object's screen rect and lets go dx pixels to the side.
    private static void Drag(GameObject go, float dx)
    {
        Rect r = go.GetComponent<RectTransform>().GetScreenRect(UnityEngine.Object.FindObjectOfType<Canvas>());
        var press = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
        var data = new PointerEventData { pressPosition = press, position = new Vector2(press.x + dx, press.y) };
        Array.ForEach(go.GetComponents<IEndDragHandler>(), h => h.OnEndDrag(data));
    }

    // The active objects with their positions and the stand-in components' state, then the assets.
    public static string Print()
    {
        var text = new StringBuilder();
        foreach (GameObject g in Host.Objects.Where(g => g.transform.parent == null))
        {
            Print(g.transform, 0, text);
        }
        foreach (var asset in Scenes.Assets)
        {
            text.AppendLine(asset.Key + State(asset.Value));
        }
        return text.ToString();
    }

    private static void Print(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Vector3 p = t.localPosition;
        text.Append(' ', depth * 2).Append(t.gameObject.name).Append(p.x != 0 || p.y != 0 || p.z != 0 ? " at " + p : "");
        var rect = t as RectTransform;
        text.Append(rect != null && (rect.pivot.x != 0.5f || rect.pivot.y != 0.5f) ? " pivot=" + rect.pivot : "");
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c.GetType().Assembly == typeof(Component).Assembly && !(c is Transform))
            {
                text.Append(" [" + c.GetType().Name + State(c) + "]");
            }
        }
        text.AppendLine();
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1, text);
        }
    }

    // Public fields and settable properties; an object by its name, a texture by its size.
    private static string State(object o)
    {
        var text = new StringBuilder(o is Behaviour && !((Behaviour)o).enabled ? " disabled" : "");
        foreach (MemberInfo m in o.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            object v = m is FieldInfo ? ((FieldInfo)m).GetValue(o) : m is PropertyInfo && ((PropertyInfo)m).CanWrite ? ((PropertyInfo)m).GetValue(o) : null;
            if (v != null && !(v is Delegate) && !v.GetType().IsGenericType)
            {
                var tex = v as Texture2D;
                var named = v as UnityEngine.Object;
                text.Append(" " + m.Name + "=" + (tex != null ? tex.width + "x" + tex.height : named != null ? (named.name != "" ? named.name : v.GetType().Name) : v));
            }
        }
        return text.ToString();
    }
}
