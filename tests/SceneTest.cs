using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app as a new install: a fresh persistent-data folder, the device reset, and the
// scene built by the start's Scenes class. Commands are the start's own.
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "parade-test-" + Guid.NewGuid());

    protected SceneTest(string scene = Scenes.Main)
    {
        Host.Clear();
        Input.location.isEnabledByUser = true;
        Input.location.hasFix = false;
        Input.location.Stop();
        Input.compass.trueHeading = 0;
        FB.LogOut();
        Scenes.Setup(Data);
        Console.SetOut(Log);
        Run("load " + scene);
    }

    protected static void Run(params string[] commands)
    {
        Array.ForEach(commands, Program.Run);
    }

    protected static T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        return Program.Find(name).activeInHierarchy;
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    // The browser's entries in sibling order.
    protected static List<string> Entries()
    {
        Transform content = Program.Find("Content").transform;
        return Enumerable.Range(0, content.childCount)
            .Select(i => content.GetChild(i).GetComponent<DraggableBalloonListObject>().m_content.m_data.balloonId).ToList();
    }

    public void Dispose()
    {
        Host.Clear();
        Console.SetOut(console);
        Directory.Delete(Data, true);
    }
}
