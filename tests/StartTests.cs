using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuOverFirstLevel()
    {
        // An earlier run saved the sound off.
        Run("wait 1");
        Data.SetSound(false);
        Data.Save();
        Restart();

        string screen = Run("wait 3", "show body");
        Assert.Contains("states: PlayState MainMenuState", screen);
        Assert.Contains("#body", screen);
        Assert.False(DNSoundManager.GetInstance().IsSoundEnabled());
        Assert.False(Data.IsSoundOn());
        Assert.True(Social.localUser.authenticated);
        Assert.NotEqual("", BillingManager.GetInstance().GetProductPrice("coins_pack_1"));
        AdsManger.GetInstance().CacheRewardedVideo();
        Assert.True(AdsManger.GetInstance().CanShowRewardedVideoAds());
    }

    static string Button(string screen, string name)
    {
        Match m = Regex.Match(screen, "button " + name + " @(\\S+),(\\S+)");
        Assert.True(m.Success, name + " on screen");
        return "tap " + m.Groups[1].Value + " " + m.Groups[2].Value;
    }

    [Fact]
    public void SettingsAndTutorialKeptAcrossRestart()
    {
        string screen = Run("wait 3", "show");
        screen = Run(Button(screen, "buttonOptions"), "wait 1", "show");
        Run(Button(screen, "buttonSound"), "back", "wait 1");
        Assert.False(DNSoundManager.GetInstance().IsSoundEnabled());
        Assert.Contains("states: PlayState MainMenuState", Run("show"));
        Assert.Contains("text scoreText @0,760 \"1\"", Run("tap 0 -250", "wait 2", "tap 0 0", "wait 1", "drag 0 0 -250 -315", "wait 4", "show"));
        Run("focus off");

        Restart();
        Assert.Contains("states: PlayState MainMenuState", Run("wait 3", "show"));
        Assert.False(DNSoundManager.GetInstance().IsSoundEnabled());
        screen = Run("tap 0 -250", "show");
        Assert.Contains("states: PlayState", screen);
        Assert.DoesNotContain("TutorialAnimationState", screen);
    }
}
