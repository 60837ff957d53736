using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game with the example's scenes, as a new run of the player, and keeps what it prints.
static class Play
{
    public static StringWriter Output;
    static string server;

    /// The cross-promotion server stand-in, on a free loopback port, reached through the proxy setting as in the README's start.
    static string StartServer()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var main = Assembly.Load("CrossPromoServer").EntryPoint;
        new Thread(() => main.Invoke(null, new object[] { new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" } })) { IsBackground = true }.Start();
        HttpClient.DefaultProxy = new WebProxy(url);
        for (var client = new TcpClient(); !client.Connected; Thread.Sleep(100))
            try { client.Connect(new Uri(url).Host, new Uri(url).Port); } catch (SocketException) { }
        return url;
    }

    public static void Reset()
    {
        server ??= StartServer();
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

    /// An object, active or not.
    public static GameObject Find(this System.Collections.Generic.IEnumerable<GameObject> objects, string name) =>
        System.Linq.Enumerable.First(objects, o => o.name == name);

    /// What was printed since the last call.
    public static string Printed()
    {
        var text = Output.ToString();
        Output.GetStringBuilder().Clear();
        return text;
    }
}
