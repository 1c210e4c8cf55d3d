/*
 * Tests challenge goals built by ChallengeBase by feeding them reports through ReportAction and
 * checking the none, complete or failed result and the progress text. One test opens challenge 9
 * through the menus so that a star level is live, and another drags onto a challenge button to see
 * how far a press may move and still open it.
 */
using UnityEngine;
using Xunit;
using static ChallengeAction;
using static ChallengeResult;

public class RulesChallengeTests : GameTest
{
    [Fact]
    public void GoalsCountOnlyTheirOwnReports()
    {
        // Score adds the data of each save report, so 4 then 6 reaches 10; a star report adds
        // nothing.
        var score = ChallengeBase.Score(10);
        Assert.Equal(none, score.ReportAction(saveHangman, 4));
        Assert.Equal(none, score.ReportAction(collectStar, 0));
        Assert.Equal("4/10", score.GetProgressString());
        Assert.Equal(complete, score.ReportAction(saveHangman, 6));

        // Multi saves count only the save with their own data.
        foreach (var (c, data) in new[] { (ChallengeBase.DoubleSaves(1), 2), (ChallengeBase.TrippleSaves(1), 3), (ChallengeBase.QuatroSaves(1), 4) })
        {
            Assert.Equal(none, c.ReportAction(saveHangman, data - 1));
            Assert.Equal(none, c.ReportAction(saveHangman, data + 1));
            Assert.Equal("0/1", c.GetProgressString());
            Assert.Equal(complete, c.ReportAction(saveHangman, data));
        }

        foreach (var (c, action) in new[] { (ChallengeBase.Stars(2), collectStar), (ChallengeBase.Bottles(2), destructBottle), (ChallengeBase.Frogs(2), scareFrog), (ChallengeBase.ClearLevels(2), clearLevel) })
        {
            Assert.Equal(none, c.ReportAction(action, 0));
            // This reports a level action that isn't the goal's own (winLevelStartNext for
            // ClearLevels, clearLevel for the rest) and then a save, so only the goal's own action
            // moves the count to 1/2.
            Assert.Equal(none, c.ReportAction(action == clearLevel ? winLevelStartNext : clearLevel, 0));
            Assert.Equal(none, c.ReportAction(saveHangman, 1));
            Assert.Equal("1/2", c.GetProgressString());
            Assert.Equal(complete, c.ReportAction(action, 0));
        }
    }

    [Fact]
    public void ChallengesFailOnTheirConditions()
    {
        // The game starts first because the AllStars checks below look at the level that is on
        // screen.
        Run("wait 3");
        Assert.Equal(failed, ChallengeBase.Score(10).ReportAction(outOfArrows, 0));
        Assert.Equal(failed, ChallengeBase.ClearLevels(5).ReportAction(timeIsOver, 0));
        Assert.Equal(none, ChallengeBase.Score(10).ReportAction(injureHangman, 0));
        // Deadly turns an injury, which otherwise reports none, into a failure.
        Assert.Equal(failed, ChallengeBase.Score(10).Deadly().ReportAction(injureHangman, 0));
        // The first level has no stars: leaving it misses none.
        Assert.Equal(none, ChallengeBase.Stars(5).AllStars().ReportAction(winLevelStartNext, 0));

        // Challenge 9 plays only star levels: leaving one with its stars still there fails only under all stars.
        for (int i = 0; i < 8; i++)
            Data.CompleteChallenge(i);
        // This opens challenge select, taps the challenge 9 button and starts it; a coin on screen
        // shows that a level with stars is live.
        string screen = Run("tap 0 -650", "wait 1", "tap -330 0", "wait 1", "tap 0 -220", "wait 2", "show coin");
        Assert.Contains("#coin", screen);
        Assert.Equal(failed, ChallengeBase.Stars(5).AllStars().ReportAction(winLevelStartNext, 0));
        Assert.Equal(none, ChallengeBase.Stars(5).ReportAction(winLevelStartNext, 0));
    }

    [Fact]
    public void ChallengeButtonTakesAShortDragButNotALongOne()
    {
        // The first challenge's button (180x180 at -330,440): a drag of 40 that ends on it opens nothing; one of 20 opens it.
        Run("wait 3", "tap 0 -650", "wait 1");
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState\n", Run("drag -330 440 -290 440", "wait 1", "show").Replace("\r", ""));
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState ChallengeDescriptionState", Run("drag -330 440 -310 440", "wait 1", "show"));
    }
}
