/*
 * Endless-mode tests play through typed player commands and read their results from the text that
 * `show` prints. The Shooting helpers pick a level from the tier lists, work out the drag that
 * lands an arrow on a given point, parse printed positions by tag, map a printed body position
 * back to its hangman, and read a health bar's fill from sprite positions. The tests use these
 * helpers to check rope cuts and scoring, damage, death and the lose screen, and the tutorial.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// What the tests read off the screen and how they aim, as a player would.
public static class Shooting
{
    /// The first level in the tier lists that passes the test.
    public static Level FindLevel(Func<Level, bool> test)
    {
        // Tiers are searched from super_easy to hard, so the first match in the easiest tier that
        // has one wins.
        var levels = Levels.GetInstance();
        foreach (var tier in new[] { levels.super_easy, levels.easy, levels.medium, levels.hard })
            foreach (var lvl in tier)
                if (test(lvl)) return lvl;
        throw new Exception("no such level");
    }

    /// The drag that shoots from the bow at (x, y) on the flat or the high arc, pulled back by "pull" units
    /// (PlayState: power 10 + pull/7 * (pull/60)^0.4 up to 60, speed power * 30).
    public static string Shot(float x, float y, bool high = false, float pull = 300)
    {
        Vector3 bow = GameObject.Find("bow(Clone)").transform.position;
        // With the default pull of 300, the power is 10 + 42.86 * 5^0.4 ≈ 91.6, which is capped at
        // 60, giving a speed of 1800; a pull of 100 gives 10 + 14.29 * 1.227 ≈ 27.5 and a speed of
        // about 825.
        double v = 30 * Math.Min(60, 10 + pull / 7 * Math.Pow(pull / 60, 0.4));
        double dx = Math.Abs(x - bow.x), dy = y - bow.y, k = 833.85 * dx * dx / (2 * v * v);
        // Writing t for tan of the launch angle, the arc through (dx, dy) gives k t² − dx t + (k +
        // dy) = 0; the minus root is the flat arc and the plus root the high one, and a point out
        // of reach makes this square root NaN.
        double root = Math.Sqrt(dx * dx - 4 * k * (k + dy));
        double angle = Math.Atan((dx + (high ? root : -root)) / (2 * k));
        // The drag starts at 0 0 and pulls back opposite the shot, away from the target
        // horizontally and downward, by the pull length.
        return string.Format(CultureInfo.InvariantCulture, "drag 0 0 {0:0.#} {1:0.#}", -pull * Math.Sign(x - bow.x) * Math.Cos(angle), -pull * Math.Sin(angle));
    }

    /// The positions `show` printed for a tag.
    public static Vector2[] All(string screen, string tag)
    {
        // Only the two coordinates after @ are read, in the order `show` printed them.
        var ms = Regex.Matches(screen, "#" + tag + @" \S+ @(-?[\d.]+),(-?[\d.]+)");
        var res = new Vector2[ms.Count];
        for (int i = 0; i < ms.Count; i++)
            res[i] = new Vector2(float.Parse(ms[i].Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(ms[i].Groups[2].Value, CultureInfo.InvariantCulture));
        return res;
    }

    /// The hangman whose body `show` printed at p.
    public static HangmanController Hangman(Vector2 p)
    {
        foreach (Transform t in GameObject.Find("layer_hangmans").transform)
        {
            var h = t.GetComponent<HangmanController>();
            // A hangman matches when its head body lies within 1 unit of p; if none does, the
            // method returns null.
            if (h != null && h.headBody != null && Vector2.Distance(h.headBody.transform.position, p) < 1) return h;
        }
        return null;
    }

    /// The health the hangman's bar shows: the part of the back that the green part still covers.
    public static float Health(HealthBarController bar)
    {
        var back = bar.transform.Find("barBack").GetComponent<SpriteRenderer>();
        // If the green part sits at the back's position, the result is 1; if it is shifted left by
        // half the back's width, the result is 0.5.
        return 1 - (back.transform.position.x - bar.greenBar.transform.position.x) / back.bounds.size.x;
    }
}

public class EndlessGameTests : GameTest
{
    [Fact]
    public void ArrowCuttingRopesScoresOneThenTwoAndBringsNextLevel()
    {
        Assert.Contains("states: PlayState MainMenuState", Run("wait 3", "show"));
        Assert.DoesNotContain("MainMenuState", Run("tap 0 -250", "wait 2", "tap 0 0", "wait 1", "show"));
        // The run is moved to a level with two hangmen to save and not three, so one arrow can
        // give both the +1 and the +2.
        PlayState.GetInstance().ScrollToNextLevel(Shooting.FindLevel(l => l.doubleSaves && !l.trippleSaves), true, false, Vector3.zero);
        var bodies = Shooting.All(Run("wait 4.2", "show body"), "body");
        Assert.Equal(2, bodies.Length);
        Vector2 far = bodies[0].x > bodies[1].x ? bodies[0] : bodies[1];

        // The shot aims 110 units above the farther body; a score of 3 is the sum of the +1 and
        // the +2.
        string screen = Run(Shooting.Shot(far.x, far.y + 110), "wait 0.7", "show");
        Assert.Matches("text x1\\(Clone\\) \\S+ \"\\+1\"", screen);
        Assert.Matches("text x1\\(Clone\\) \\S+ \"\\+2\"", screen);
        Assert.Contains("text scoreText @0,760 \"3\"", screen);

        screen = Run("wait 4", "show body");
        Assert.NotEmpty(Shooting.All(screen, "body"));
        // Every body shown after the scroll lies more than 500 units right of the old far hangman.
        Assert.All(Shooting.All(screen, "body"), b => Assert.True(b.x > far.x + 500, "the next level's hangmen"));
        Assert.Contains("text scoreText @0,760 \"3\"", screen);
    }

    [Fact]
    public void HitHurtsDeathSendsSoulAndEndsRunWithScoreAndBestSaved()
    {
        Data.OnTutorialShowed();
        Vector2 first = Shooting.All(Run("wait 3", "tap 0 -250", "wait 1", "show body"), "body")[0];
        HangmanController saved = Shooting.Hangman(first);
        // The first shot, 110 units above the first body, saves that hangman and brings in the
        // next level, whose rightmost body becomes the target.
        var bodies = Shooting.All(Run(Shooting.Shot(first.x, first.y + 110), "wait 4.5", "show body"), "body");
        Vector2 target = bodies[0];
        foreach (var b in bodies) if (b.x > target.x) target = b;
        HangmanController hurt = Shooting.Hangman(target);

        // Two arrows at one spot: the second passes the first and hurts too.
        HealthBarController bar = hurt.healthBar;
        Run(Shooting.Shot(target.x, target.y - 40), "wait 0.5");
        float once = Shooting.Health(bar);
        Run(Shooting.Shot(target.x, target.y - 40), "wait 0.5");
        Assert.True(Shooting.Health(bar) < once - 0.35f, "the second arrow hurts");
        Assert.Null(GameObject.Find("sound_object")); // each sound's object goes once the clip has played
        Assert.EndsWith("face_damaged", hurt.face.sprite.name);
        // This polls every 0.25 s, for at most 10 s, until the soul appears.
        for (int i = 0; i < 40 && GameObject.Find("soul(Clone)") == null; i++)
            Run("wait 0.25");
        Assert.NotNull(GameObject.Find("soul(Clone)"));
        Assert.False(hurt.IsAlive());
        Assert.Equal(0f, Shooting.Health(bar), 3);
        Assert.True(saved.IsSaved());

        string screen = Run("wait 2.6", "show");
        Assert.Contains("states: PlayState LoseState", screen);
        Assert.Matches("text scoreLabel \\S+ \"1\"", screen);
        Assert.Contains("\"BEST: 1\"", screen);
        // Restart rebuilds the scene over the same save folder, so a best score of 1 must have
        // been written to disk.
        Restart();
        Run("wait 1");
        Assert.Equal(1, Data.GetBestScore());
    }

    [Fact]
    public void TutorialShowsHintHurtsLightlyAndEndsAfterFirstLevel()
    {
        string screen = Run("wait 3", "tap 0 -250", "show");
        Assert.Contains("states: PlayState TutorialAnimationState", screen);
        Assert.Contains("\"" + DNStringManager.GetInstance().GetString("RULES") + "\"", screen);
        Vector2 head = Shooting.All(Run("tap 0 0", "wait 3", "show body"), "body")[0];
        HangmanController h = Shooting.Hangman(head);
        // The hangman starts at full health, checked to 3 decimals.
        Assert.Equal(1f, Shooting.Health(h.healthBar), 3);

        screen = Run(Shooting.Shot(head.x, head.y - 10), "wait 0.5", "show");
        // A hit during the tutorial takes only 0.15 of the bar.
        Assert.Equal(0.85f, Shooting.Health(h.healthBar), 2);
        Assert.Contains("\"" + DNStringManager.GetInstance().GetString("SHOOT_THE_ROPE_NOT_ME") + "\"", screen);
        Assert.True(PlayState.GetInstance().IsTutorial());

        var bodies = Shooting.All(Run("drag 0 0 -250 -315", "wait 4.5", "show body"), "body");
        Vector2 next = bodies[bodies.Length - 1];
        foreach (var b in bodies) if (b.x > next.x) next = b;
        Assert.False(PlayState.GetInstance().IsTutorial());
        Assert.False(Data.NeedShowTutorial());
        HangmanController n = Shooting.Hangman(next);
        float before = Shooting.Health(n.healthBar);
        Run("wait 2");
        // Once the tutorial level is over, health drains by itself, by more than 0.05 in 2 s.
        Assert.True(Shooting.Health(n.healthBar) < before - 0.05f, "hangmen lose health after the tutorial");
    }
}
