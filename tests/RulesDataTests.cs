/*
 * Checks GameData's rules through its methods alone, with no taps: upgrade prices and caps, gift
 * timing and value, the order in which challenges unlock, records, rate prompts and random skins.
 * Gift waits are simulated with Play.Later, which moves the stored gift times back.
 */
using System;
using Xunit;

public class RulesDataTests : GameTest
{
    [Fact]
    public void UpgradePricesRiseToCapAndMaxedStatsAreNotOffered()
    {
        // 6200 is exactly two tracks of 200+500+900+1500 = 3100, so armor and health both reach
        // their cap of 4 and the balance ends at 0.
        Data.AddCoins(6200);
        int[] prices = { 200, 500, 900, 1500 };
        foreach (int p in prices)
        {
            Assert.Equal(p, Data.GetNextArmorUpgradePrice());
            Data.BuyArmorUpgrade();
            Data.BuyHealthUpgrade();
        }
        Assert.Equal(-1, Data.GetNextArmorUpgradePrice());
        Assert.Equal(4, Data.GetArmorUpgradeLevel());
        Assert.Equal(0.76f, Data.GetArmorCoeff());
        Assert.Equal(1.2f, Data.GetHealthCoeff());
        Assert.Equal(0, Data.GetCoins());
        Assert.False(Data.HasUpgradeToUnlock());
        Data.AddCoins(199);
        Assert.False(Data.HasUpgradeToUnlock());
        Data.AddCoins(1);
        Assert.True(Data.HasUpgradeToUnlock()); // aim and rainbow still cost 200; armor and health are capped
        Data.AddCoins(-500);
        Assert.Equal(0, Data.GetCoins()); // a deduction never goes below zero
    }

    [Fact]
    public void GiftNeedsTwoGamesAndTimeAndWaitsLongerAfterEachGift()
    {
        Assert.InRange(Data.GetGiftTime().TotalSeconds, 10, 12.5); // first gift 12 s after a fresh save
        Play.Later(TimeSpan.FromMinutes(1));
        // Once the gift time has passed, the time left reads zero, not a negative span.
        Assert.Equal(TimeSpan.Zero, Data.GetGiftTime());
        Data.OnEndGame(0, 0);
        Assert.False(Data.NeedShowGift()); // one game played
        Data.OnEndGame(0, 0);
        Assert.True(Data.NeedShowGift());

        Data.OnShowGift();
        Assert.False(Data.NeedShowGift()); // shown: hidden for 5 minutes
        Play.Later(TimeSpan.FromMinutes(6));
        Assert.True(Data.NeedShowGift());

        Assert.Equal(200, Data.GetGiftValue());
        // Successive gifts wait 5, 30 and then 360 minutes; each check allows up to 0.1 minute
        // already gone by.
        double[] waits = { 5, 30, 360 };
        foreach (double minutes in waits)
        {
            Data.OnGiveGift();
            Assert.InRange(Data.GetGiftTime().TotalMinutes, minutes - 0.1, minutes);
            Assert.False(Data.NeedShowGift());
        }
        // After three gifts the value falls from 200 to 80 or 100.
        Assert.Contains(Data.GetGiftValue(), new[] { 80, 100 });
    }

    [Fact]
    public void ChallengeOpensOnlyWhenAllBeforeItAreCompleted()
    {
        Assert.False(Data.IsChallengeLocked(0));
        Assert.True(Data.IsChallengeLocked(1));
        Data.CompleteChallenge(0);
        // Completing 2 early doesn't open 3 while 1 is still open, and completing 1 twice counts
        // once, so three distinct challenges give 3.
        Data.CompleteChallenge(2);
        Assert.False(Data.IsChallengeLocked(1));
        Assert.True(Data.IsChallengeLocked(3)); // 1 is still open
        Data.CompleteChallenge(1);
        Data.CompleteChallenge(1);
        Assert.False(Data.IsChallengeLocked(3));
        Assert.True(Data.IsChallengeLocked(4));
        Assert.Equal(3, Data.GetChallengesCompleted());
    }

    [Fact]
    public void RecordRateAndSkinRules()
    {
        Assert.False(Data.OnEndGame(4, 1)); // the first scoring game is no record
        Assert.True(Data.OnEndGame(5, 1));
        // An equal score is no record; only a higher one counts.
        Assert.False(Data.OnEndGame(5, 1));
        Assert.Equal(5, Data.GetBestScore());

        // The three OnEndGame calls above count as games too, so 3 + 17 = 20 at the prompt.
        for (int i = 0; i < 16; i++) Data.OnEndChallengeGame();
        Assert.False(Data.NeedShowRate());
        Data.OnEndChallengeGame(); // 20 games
        Assert.True(Data.NeedShowRate());
        Data.OnShowRate();
        for (int i = 0; i < 14; i++) Data.OnEndChallengeGame();
        Assert.False(Data.NeedShowRate());
        Data.OnEndChallengeGame();
        Assert.True(Data.NeedShowRate()); // asked again 15 games later

        // This buys 20 skins at 200 each with 50 to spare; each draw returns a still-locked skin
        // until none is left, and then -1 comes back.
        Data.AddCoins(20 * 200 + 50);
        for (int i = 1; i < 21; i++)
        {
            int skin = Data.GetRandomSkinID();
            Assert.False(Data.IsSkinUnlocked(skin));
            Data.BuySkin(skin);
        }
        Assert.Equal(50, Data.GetCoins());
        Assert.Equal(-1, Data.GetRandomSkinID());
        Assert.False(Data.HasLockedSkins());
    }
}
