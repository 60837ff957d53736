using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game with the example's scenes, as a new run of the player, and keeps what it prints.
static class Play
{
    public static StringWriter Output;

    public static void Reset()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GlobalStateData.Instance = null;
        AdController.AdsPreloaded = AdController.AdmobFirstBanner = AdController.AdmobFirstInsterstitial = false;
        AdController.InterstitialLoaded = AdController.InterstitialShown = AdController.ShowAdTime = false;
        typeof(IapBase).GetField("iStoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Console.SetOut(Output = new StringWriter());
        Scenes.Register();
    }

    /// Preload, run for the frames given.
    public static void Start(int frames = 1)
    {
        Reset();
        Engine.Load("Preload");
        Engine.Run(frames);
    }

    /// Preload's first frame, then the scene.
    public static void Scene(string name)
    {
        Start();
        Engine.Load(name);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// What was printed since the last call.
    public static string Printed()
    {
        var text = Output.ToString();
        Output.GetStringBuilder().Clear();
        return text;
    }
}
