/*
 * Plays endless games to a score of 6 and lets the continue offer end, first by closing it and
 * then by its countdown. It checks the leaderboard score, the achievement progress, the logged
 * events, and that the lose screen comes up only once.
 */
using KHD;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void ClosedContinueEndsRunAndReportsScoreAchievementsAndEvents()
    {
        Play.StartGame();
        Play.PlayToScore(6);
        int score = Play.Score();
        Play.WaitFor("states: PlayState ContinueForAdsState");
        string lose = Run("tap 330 330", "wait 2", "show");
        Assert.StartsWith("states: PlayState LoseState", lose);
        Assert.Contains("text scoreLabel @0,520 \"" + score + "\"", lose);

        IScore[] board = null;
        Social.LoadScores("CgkIoYuusLQVEAIQAg", s => board = s);
        Assert.Equal(score, Assert.Single(board).value);
        Assert.Equal(100.0, Social.achievementProgress["CgkIoYuusLQVEAIQAw"]); // reach 5
        // This achievement's presence follows whether the score reached 10, which a run aiming at
        // 6 may pass.
        Assert.Equal(score >= 10, Social.achievementProgress.ContainsKey("CgkIoYuusLQVEAIQBA"));

        var events = FlurryAnalytics.Instance.events;
        Assert.Contains("event_run_endless_game", events);
        Assert.Contains("event_cancel_resurrection", events);
        Assert.Contains("event_end_game {value=" + score + "}", events);

        // The countdown runs out and back comes a frame later: the popup still closes once.
        Run("tap 0 60", "wait 1.5");
        Play.PlayToScore(6);
        Play.WaitFor("states: PlayState ContinueForAdsState");
        string screen = "";
        // This steps about one 60 Hz frame at a time, for at most 600 frames, until the timer
        // shows 0.
        for (int i = 0; i < 600 && !(screen = Run("show")).Contains("timerLabel @0,90 \"0\""); i++) Run("wait 0.0167");
        Assert.Contains("timerLabel @0,90 \"0\"", screen);
        Assert.StartsWith("states: PlayState LoseState", Run("wait 1", "back", "wait 2", "show"));
        Assert.Equal(2, events.FindAll(e => e.StartsWith("event_end_game")).Count);
    }
}
