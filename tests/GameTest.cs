using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameSeed;
using GameSeed.Communication.Common;
using UnityEngine;
using Xunit;
using ZGC.Data.Login;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a new scene with the controller after its first frame, a new stand-in server as
// the player's server, and a settings folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly GameServer Server = new GameServer(0);
    protected readonly GameController Controller;

    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        GameData.DServer = new DServer { IP = "127.0.0.1", Port = Server.Port };
        GameSetting.UserSetting = null;
        PlatformSdk.Calls.Clear();
        Controller = new GameObject("GameController").AddComponent<GameController>();
        EngineLoop.Frame();
    }

    public void Dispose()
    {
        EngineLoop.DestroyAll();
        Server.Stop();
        GameData.Reset();
        GameData.DMissionCompleteResultList.Clear();
    }

    protected static string[] Views
    {
        get { return UnityEngine.Object.FindObjectsOfType<GameObject>().Select(g => g.name).ToArray(); }
    }

    protected static ClientState State
    {
        get { return GameService.Instance.GameClient == null ? ClientState.None : GameService.Instance.GameClient.State; }
    }

    protected void Send(string method, params object[] args)
    {
        Controller.Send(method, GSSendType.AtOnce, args);
    }

    // Connects the game client as the controller's resume does, then the server sends the lines.
    protected void Receive(params string[] lines)
    {
        GameService.Instance.PostGame(null);
        foreach (string line in lines)
        {
            Assert.True(Server.Send(line));
        }
    }

    // Runs frames until the condition holds; the server's lines arrive on another thread.
    protected static void Until(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
            EngineLoop.Frame();
            Thread.Sleep(1);
        }
    }

    protected static void Seconds(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            EngineLoop.Frame();
        }
    }
}
