using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on fresh data, and drives it without pacing.</summary>
public static class TestGame
{
    /// <summary>A fresh run: new data folder, no server, a fixed random seed.</summary>
    public static void Fresh(string serverUrl = "http://127.0.0.1:9")
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
        Environment.SetEnvironmentVariable("GAME_SERVER_TIMEOUT", serverUrl.EndsWith(":9") ? "0.2" : "5");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ludo-tests", Guid.NewGuid().ToString("N"));
        SplashScreen.canGoToStartScene = false;
        GlobalUtility.isInternet = GlobalUtility.isConnectedToAmazonServers = GlobalUtility.isLoggedInToFacebook = false;
        EventSystem.current.currentSelectedGameObject = null;
        UnityEngine.Random.InitState(7);
        Scenes.RegisterAll();
        printed = new StringWriter();
        Console.SetOut(printed);
    }

    static StringWriter printed = new StringWriter();

    /// <summary>What the game has printed since the last call (sounds, alerts, services).</summary>
    public static string Printed()
    {
        string text = printed.ToString();
        printed.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>Runs Splash until the Start menu is up and has started.</summary>
    public static void ToStartMenu()
    {
        Host.LoadNow("Splash");
        DateTime giveUp = DateTime.Now.AddSeconds(10);
        while (Host.ActiveScene == "Splash" && DateTime.Now < giveUp)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.Equal("Start", Host.ActiveScene);
        Host.Frame();
    }

    /// <summary>Restarts the program on the same data folder, as a user opening it again.</summary>
    public static void Restart(string serverUrl = "http://127.0.0.1:9")
    {
        string data = Application.persistentDataPath;
        Fresh(serverUrl);
        Application.persistentDataPath = data;
        ToStartMenu();
    }

    /// <summary>Runs frames, with a little real time between them, until the condition holds.</summary>
    public static void WaitFor(Func<bool> condition, double seconds = 10)
    {
        DateTime giveUp = DateTime.Now.AddSeconds(seconds);
        while (!condition() && DateTime.Now < giveUp)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(condition(), "waited " + seconds + " s in vain");
    }

    public static string Click(string path)
    {
        string said = Program.Click(path);
        Settle();
        return said;
    }

    public static void Type(string path, string text)
    {
        Program.Command("type " + path + " " + text, Host.RunFrames);
        Settle();
    }

    /// <summary>Runs a frame, and one more when it loaded a scene, so the new scene has started.</summary>
    public static void Settle()
    {
        int loads = Host.ScenesLoaded;
        Host.Frame();
        if (Host.ScenesLoaded != loads)
            Host.Frame();
    }

    public static GameObject Find(string path) { return Program.Find(path); }
}
