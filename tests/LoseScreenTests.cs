using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.SimpleAndroidNotifications;
using KHD;
using UnityEngine;
using Xunit;

/// Plays as a player would (through the player's commands), shared by the lose, pause and services tests.
static class Play
{
    /// A game after the tutorial was once finished (as the first game does), so hangmen lose health.
    public static void StartGame()
    {
        GameData.GetInstance().OnTutorialShowed();
        GameTest.Run("wait 3", "tap 0 -250", "wait 1.5");
    }

    public static int Score()
    {
        Match m = Regex.Match(GameTest.Run("show"), "text scoreText \\S+ \"(\\d+)\"");
        return m.Success ? int.Parse(m.Groups[1].Value) : -1;
    }

    /// Shoots ropes at full power (1800 units/s) on the low arc through a rope's upper part until the score is reached.
    public static void PlayToScore(int target)
    {
        for (int i = 0; i < 80 && Score() < target; i++)
        {
            var ropes = Shooting.All(GameTest.Run("show rope"), "rope");
            if (ropes.Length == 0) { GameTest.Run("wait 0.3"); continue; }
            var rope = ropes.GroupBy(r => Math.Round(r.x / 40)).First().OrderByDescending(r => r.y).ToList();
            Vector2 t = rope[Math.Min(1, rope.Count - 1)];
            GameTest.Run(Shooting.Shot(t.x, t.y), "wait 0.6");
        }
        Assert.True(Score() >= target, "could not reach score " + target);
    }

    /// Runs frames until the state stack is the given one (at most 40 s) and returns the screen.
    public static string WaitFor(string stack)
    {
        string screen = "";
        for (int i = 0; i < 80 && !(screen = GameTest.Run("show")).Contains(stack + "\n"); i++) GameTest.Run("wait 0.5");
        Assert.Contains(stack + "\n", screen.Replace("\r", ""));
        return GameTest.Run("wait 1", "show"); // the screen has slid in
    }

    /// The clock moves on: GameData's stored gift times move back by the span (nothing in the game can wait for real time).
    public static void Later(TimeSpan span)
    {
        object info = typeof(GameData).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameData.GetInstance());
        foreach (string name in new[] { "nextGiftTime", "lastShowGiftTime" })
        {
            FieldInfo f = info.GetType().GetField(name);
            f.SetValue(info, (DateTime)f.GetValue(info) - span);
        }
    }
}

public class LoseScreenTests : GameTest
{
    [Fact]
    public void LoseScreenSharesRatesAndRestartsToMenu()
    {
        for (int i = 0; i < 19; i++) Data.OnEndChallengeGame(); // 19 games played before: the 20th asks for a rating
        Play.StartGame();
        string lose = Play.WaitFor("states: PlayState LoseState");
        Assert.Contains("text scoreLabel @0,520 \"0\"", lose);
        Assert.True(Data.NeedShowRate());
        Assert.DoesNotContain("event_cancel_resurrection", FlurryAnalytics.Instance.events); // score 0: no continue offer

        Run("tap 300 -680");
        Assert.Equal("I just scored 0 points in #Gibbets!", NativeShare.GetInstance().lastSharedText);

        Assert.Contains("states: PlayState LoseState RateState", Run("tap -300 -680", "wait 0.5", "show"));
        Assert.False(Data.NeedShowRate()); // shown: asked again only later
        Assert.Contains("states: PlayState LoseState\n", Run("tap 330 210", "wait 1", "show").Replace("\r", ""));
        Run("tap -300 -680", "wait 0.5", "tap 0 -130", "wait 1");
        for (int i = 0; i < 40; i++) Data.OnEndChallengeGame();
        Assert.False(Data.NeedShowRate()); // rated: never asked again

        Assert.Contains("states: PlayState MainMenuState", Run("tap 0 60", "wait 2", "show"));
    }

    [Fact]
    public void GiftMessageCreditsCoinsAndComesBack()
    {
        Data.OnEndGame(0, 0); // one game before; this run's end is the second
        Play.Later(TimeSpan.FromMinutes(1));
        Play.StartGame();
        string lose = Play.WaitFor("states: PlayState LoseState");
        Assert.Contains("\"Free gift!\"", lose);

        Assert.Contains("states: PlayState LoseState GiftState", Run("tap 0 -200", "wait 4.5", "show"));
        Assert.Equal(200, Data.GetCoins());
        Assert.Equal(1, Data.GetGiftsTaken());
        Assert.Contains("text coinsText @70,300 \"+200\"", Run("show"));

        string back = Run("tap 0 -650", "wait 3", "show");
        Assert.Contains(NotificationManager.scheduled, n => n.Title == "Free gift!" && n.Delay > TimeSpan.FromMinutes(4)); // leaving, a reminder of the next gift
        Assert.Contains("states: PlayState LoseState\n", back.Replace("\r", ""));
        Assert.DoesNotContain("Free gift!", back);
        Assert.Contains("\"New skin!\"", back); // 200 coins now buy a skin
        Assert.Contains("\"200\"", back);
        Assert.Contains("states: PlayState LoseState RateState", Run("tap -300 -680", "wait 0.5", "show"));
    }

    [Fact]
    public void NewSkinMessageBuysAndWearsSkin()
    {
        Data.AddCoins(250); // coins collected in earlier games
        Play.StartGame();
        Assert.Contains("\"New skin!\"", Play.WaitFor("states: PlayState LoseState"));

        Assert.Contains("states: PlayState UnlockNewSkinState", Run("tap 0 -200", "wait 2", "show"));
        int skin = Data.GetCurrentSkinID();
        Assert.NotEqual(0, skin);
        Assert.True(Data.IsSkinUnlocked(skin));
        Assert.Equal(50, Data.GetCoins());

        Assert.Contains("states: PlayState MainMenuState", Run("tap 200 -450", "wait 2", "show"));
    }

    [Fact]
    public void ContinueForVideoResurrectsOncePerFewRounds()
    {
        Play.StartGame();
        Play.PlayToScore(6);
        int score = Play.Score();
        Assert.Contains("\"Continue playing?\"", Play.WaitFor("states: PlayState ContinueForAdsState"));

        Run("tap 0 -170", "wait 1.5");
        Assert.Equal(score, Play.Score());
        Assert.Contains("states: PlayState\n", Run("show").Replace("\r", ""));
        Assert.Contains("event_resurrect", FlurryAnalytics.Instance.events);
        Assert.Contains("#body", Run("wait 2", "show body"));

        // dying again in the next round: no second offer
        Assert.Contains("text scoreLabel @0,520 \"" + score + "\"", Play.WaitFor("states: PlayState LoseState"));
    }
}
