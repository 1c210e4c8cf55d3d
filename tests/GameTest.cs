using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test gets a fresh scene built by the player's own code, a fresh save folder and fresh game singletons.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        ResetGameStatics();
        UnityEngine.Random.InitState(7);
        Player.BuildScene(dataPath);
    }

    /// Rebuilds the scene over the same save folder, as a restart of the game.
    protected void Restart()
    {
        ResetGameStatics();
        Player.BuildScene(dataPath);
    }

    /// The game's lazily made singletons and PlayState's init type start anew.
    static void ResetGameStatics()
    {
        foreach (Type t in new[] { typeof(GameData), typeof(AchievementsManager), typeof(AdsManger), typeof(BillingManager), typeof(StatisticsManager) })
            t.GetField("g_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        PlayState.SetEndlessInitType();
    }

    /// Runs player commands ("tap 0 0", "wait 2", ...) and returns what they printed.
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string c in commands)
            Player.Run(c, output);
        return output.ToString();
    }

    /// Runs player commands and returns what the game logged meanwhile.
    protected static string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Run(commands); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// The state stack line of a screen.
    protected static string Stack(string screen) { return screen.Replace("\r", "").Split('\n')[0]; }

    protected DNGameState Top => DNStateManager.GetInstance().GetTopState();

    protected GameData Data => GameData.GetInstance();

    public void Dispose()
    {
        Engine.Reset();
        Engine.quitRequested = false;
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
