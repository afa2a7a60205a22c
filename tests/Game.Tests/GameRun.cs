using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game as the host starts it: the server stand-in on a free port of 127.0.0.1 (its web side on another, which the
/// game's URLs point at), the scenes built by the host, frames kept to the clock. One run is shared by the tests of the
/// "game" collection.
/// </summary>
public partial class GameRun : IDisposable
{
    public readonly GameServer.Server Server;
    readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, Sproto.SprotoTypeBase>> mRequests =
        new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, Sproto.SprotoTypeBase>>();

    public GameRun()
    {
        string data = Path.Combine(AppContext.BaseDirectory, "Data");
        Server = new GameServer.Server(GameServer.Sheets.FindDataFolder());
        Server.Received += (id, body) => { lock (mRequests) mRequests.Add(new System.Collections.Generic.KeyValuePair<int, Sproto.SprotoTypeBase>(id, body)); };
        Server.Start(0);
        EngineLoop.Reset();
        // The device speaks English (its language is the process's culture), whatever LANG the tests run with.
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        EngineLoop.DataFolder = data;
        EngineLoop.SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        EngineLoop.SceneLoaded += GameHost.Program.BuildScene;
        EngineLoop.PrefabLoaded += GameHost.Program.BuildPrefab;
        CommonSettings.Port = Server.Port;
        string web = "http://127.0.0.1:" + Server.WebPort + "/";
        CommonSettings.CheckVersionUrl = web + "check_version";
        CommonSettings.NoticeURL = web + "notice/{0}";
        CommonSettings.ReplayUploadURL = web + "replay/upload";
        CommonSettings.ReplayDownloadURL = web + "replay/download";
        CommonSettings.FeedBackURL = web + "feedback";
        CommonSettings.ActivityImageUrl = web + "image/";
        Application.LoadLevel("main");
        RunUntil(() => GameApp.GameWorld != null && GameApp.GameWorld.PlayerTown != null, 60);
    }

    /// <summary>Runs frames, each kept to the clock so that the server's replies arrive, until the condition holds.</summary>
    public static bool RunUntil(Func<bool> done, double seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            EngineLoop.RunFrame();
            if (done()) return true;
            Thread.Sleep(5);
        }
        return false;
    }

    /// <summary>Runs one frame (RunUntil runs at least one).</summary>
    public static void Frame()
    {
        RunUntil(() => true, 1);
    }

    /// <summary>Clicks a widget as the host does.</summary>
    public static void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick");
    }

    /// <summary>Leaves whatever battle is still on through the Curtain's way home.</summary>
    public static void GoHome()
    {
        GameGui gui = GameApp.GameGui;
        if (GameApp.BattleSystem.CurrentStage == null && GameApp.GameWorld.CurrentTown == GameApp.GameWorld.PlayerTown)
            return;
        XTable home = new XTable();
        home["BattleType"] = 3;
        home["BackType"] = 1;
        gui.OpenUI(EUiPanel.Curtain, home);
        RunUntil(() => !gui.IsOpenUi(EUiPanel.Curtain), 10);
    }

    /// <summary>How many requests the server has received so far (take it before the action that sends).</summary>
    public int Mark()
    {
        lock (mRequests) return mRequests.Count;
    }

    /// <summary>Runs frames until the server has received a request with this id since the mark; its body (or null).</summary>
    public T WaitForRequest<T>(int id, int start, double seconds = 10) where T : Sproto.SprotoTypeBase
    {
        return WaitForRequest<T>(id, start, body => true, seconds);
    }

    /// <summary>The same, for the first such request whose body matches.</summary>
    public T WaitForRequest<T>(int id, int start, Func<T, bool> match, double seconds = 10) where T : Sproto.SprotoTypeBase
    {
        Sproto.SprotoTypeBase found = null;
        bool seen = RunUntil(() =>
        {
            lock (mRequests)
                for (int i = start; i < mRequests.Count; i++)
                    if (mRequests[i].Key == id && match((T)mRequests[i].Value)) { found = mRequests[i].Value; return true; }
            return false;
        }, seconds);
        Assert.True(seen, "the server received no request " + id);
        return (T)found;
    }

    public void Dispose()
    {
        EngineLoop.SceneLoaded -= GameHost.Program.BuildScene;
        EngineLoop.PrefabLoaded -= GameHost.Program.BuildPrefab;
        EngineLoop.Reset();
        Server.Stop();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameRun> { }
