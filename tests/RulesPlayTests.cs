/*
 * Checks play rules: Balance gives levels whose tier never falls as rounds rise, health upgrades
 * slow a live hangman's health drain measured over 3 s, and an arrow's saved count covers only the
 * ropes it cuts that were still whole.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesPlayTests : GameTest
{
    [Fact]
    public void LevelTiersRiseWithRounds()
    {
        Run("wait 1");
        var levels = Levels.GetInstance();
        var tiers = new[] { levels.super_easy, levels.easy, levels.medium, levels.hard };
        var seen = new HashSet<int>();
        var hardLevels = new HashSet<Level>();
        int last = 0;
        for (int round = 0; round <= 30; round++)
        {
            int tier = -1;
            // Twenty draws per round show whether a round mixes tiers and, at round 30, whether
            // the hard tier picks among several levels.
            for (int i = 0; i < 20; i++)
            {
                Level lvl = Balance.GetLevelObjectByRound(round);
                // The tier is the index of the first tier array that holds the drawn level.
                int t = Array.FindIndex(tiers, ls => Array.IndexOf(ls, lvl) >= 0);
                Assert.True(t >= last, "round " + round + " gave a level of tier " + t + " after tier " + last);
                Assert.True(tier == -1 || tier == t, "round " + round + " mixes tiers");
                tier = t;
                if (round == 30) hardLevels.Add(lvl);
            }
            seen.Add(tier);
            last = tier;
        }
        Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, seen);
        Assert.Equal(0, Array.FindIndex(tiers, ls => Array.IndexOf(ls, Balance.GetLevelObjectByRound(0)) >= 0));
        Assert.True(hardLevels.Count > 1 || levels.hard.Length == 1, "a random level of the tier");
    }

    /// Health lost per second by the first level's hangman in a game without the tutorial.
    float Drain()
    {
        Run("wait 3");
        // The tutorial is marked as seen before the game starts, so the level begins without the
        // tutorial and the hangman loses health.
        Data.OnTutorialShowed();
        HangmanController h = Shooting.Hangman(Shooting.All(Run("tap 0 -250", "wait 1", "show body"), "body")[0]);
        float before = Shooting.Health(h.healthBar);
        Run("wait 3");
        return (before - Shooting.Health(h.healthBar)) / 3f;
    }

    [Fact]
    public void HealthUpgradeSlowsTheDrain()
    {
        float plain = Drain();
        Assert.InRange(plain, 0.05f, 0.07f);
        // 3100 buys exactly the four health levels; saving and then restarting makes the new game
        // use the coefficient 1.2.
        Data.AddCoins(3100);
        for (int i = 0; i < 4; i++) Data.BuyHealthUpgrade();
        Data.Save();
        Restart();
        float upgraded = Drain();
        Assert.Equal(1.2f, Data.GetHealthCoeff());
        // The ratio of the drains tracks the 1.2 coefficient, with 0.1 allowed either way for
        // frame timing.
        Assert.InRange(plain / upgraded, 1.1f, 1.3f);
    }

    [Fact]
    public void SavedCountIsPerArrowAndCountsOnlyLiveRopes()
    {
        Run("wait 3", "tap 0 -250", "wait 2", "tap 0 0", "wait 1");
        // This jumps straight to a double-save level that isn't also a triple-save, so two hangmen
        // hang at once.
        PlayState.GetInstance().ScrollToNextLevel(Shooting.FindLevel(l => l.doubleSaves && !l.trippleSaves), true, false, Vector3.zero);
        var bodies = Shooting.All(Run("wait 4.2", "show body"), "body");
        // The bodies are ordered by x so that near is the left one, which arrows flying rightwards
        // reach first.
        Vector2 near = bodies[0].x < bodies[1].x ? bodies[0] : bodies[1], far = bodies[0].x < bodies[1].x ? bodies[1] : bodies[0];

        // Up across the near rope only, passing over the far one.
        ArrowController upArrow = PlayState.GetInstance().CreateArrow(near + new Vector2(-150, 45), new Vector2(1200, 600));
        string screen = Run("wait 0.5", "show");
        Assert.Equal(1, upArrow.GetSavedCount());
        Assert.Contains("text scoreText @0,760 \"1\"", screen);

        // Flat across both ropes: the near one is already cut.
        ArrowController flatArrow = PlayState.GetInstance().CreateArrow(new Vector2(near.x - 150, far.y + 110), new Vector2(1800, 0));
        screen = Run("wait 0.5", "show");
        Assert.Equal(1, flatArrow.GetSavedCount());
        Assert.DoesNotContain("\"+2\"", screen);
        Assert.Contains("text scoreText @0,760 \"2\"", screen);
    }
}
