/*
 * Moves an endless run to a level that has stars, bottles and frogs, shoots each of them once, and
 * checks the coins gained and shown, the one bottle that breaks into pieces and the frog that
 * falls.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests : GameTest
{
    [Fact]
    public void StarHitAddsCoinsBottleBreaksFrogIsScared()
    {
        Run("wait 3", "tap 0 -250", "wait 2", "tap 0 0", "wait 1");
        PlayState.GetInstance().ScrollToNextLevel(Shooting.FindLevel(l => l.hasStars && l.hasBottles && l.hasFrogs), true, false, Vector3.zero);
        string screen = Run("wait 4.2", "show coin bottle frog");
        Vector2 star = Shooting.All(screen, "coin")[0], bottle = Shooting.All(screen, "bottle")[0], frog = Shooting.All(screen, "frog")[0];
        int bottles = Shooting.All(screen, "bottle").Length;
        Assert.Equal(0, Data.GetCoins());

        // The frog is shot first, on the high arc with a pull of 100 (a speed of about 825 by
        // Shot's formula), with 0.3 s between the shots.
        screen = Run(Shooting.Shot(frog.x, frog.y, true, 100), "wait 0.3", Shooting.Shot(star.x, star.y), "wait 0.3",
            Shooting.Shot(bottle.x, bottle.y), "wait 3", "show coin bottle frog");
        Assert.True(Data.GetCoins() > 0);
        Assert.Matches("text text \\S+ \"" + Data.GetCoins() + "\"", screen);
        Assert.Equal(bottles - 1, Shooting.All(screen, "bottle").Length);
        Assert.DoesNotContain(bottle, Shooting.All(screen, "bottle"));
        Assert.NotNull(GameObject.Find("bottle_piece_1(Clone)"));
        Assert.All(Shooting.All(screen, "frog"), f => Assert.True(f.y < frog.y - 100, "the frog falls"));
    }
}
