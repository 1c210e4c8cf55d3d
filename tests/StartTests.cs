/*
 * Checks what the start brings up: the main menu over the first level, sign-in, store prices, a
 * rewarded video ready after 10 s and the iOS ads start, and that the sound and tutorial settings
 * survive a restart. Button finds a button's position in a screen dump and returns the tap command
 * for it.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuOverFirstLevel()
    {
        string screen = Run("wait 3", "show body");
        Assert.Contains("states: PlayState MainMenuState", screen);
        Assert.Contains("#body", screen);
        Assert.True(Social.localUser.authenticated);
        Assert.NotEqual("", BillingManager.GetInstance().GetProductPrice("coins_pack_1"));
        Assert.False(AdsManger.GetInstance().CanShowRewardedVideoAds());
        Run("wait 8"); // the start asks for a video after 10 s
        Assert.True(AdsManger.GetInstance().CanShowRewardedVideoAds());

        // On an iPhone the ads start with the iOS app id.
        Restart();
        // The platform is changed after the restart but before any frame runs, so the ads start
        // reads it.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("Fyber: started YOUR_IOS_FYBER_APP_ID", Logged("wait 1"));
    }

    static string Button(string screen, string name)
    {
        // This captures the x and y after the @ on the button's line; the assertion fails the test
        // if the button isn't on screen.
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
        // One save is played with sound off, and the score of 1 shows that a game ran before focus
        // is lost.
        Assert.Contains("text scoreText @0,760 \"1\"", Run("tap 0 -250", "wait 2", "tap 0 0", "wait 1", "drag 0 0 -250 -315", "wait 4", "show"));
        Run("focus off");

        Restart();
        screen = Run("wait 3", "show");
        Assert.Contains("states: PlayState MainMenuState", screen);
        Assert.False(DNSoundManager.GetInstance().IsSoundEnabled());
        Assert.False(Data.IsSoundOn());
        screen = Run(Button(screen, "buttonOptions"), "wait 1", "show");
        Run(Button(screen, "buttonSound"), "back", "wait 1");
        Assert.True(DNSoundManager.GetInstance().IsSoundEnabled()); // and on again
        Assert.True(Data.IsSoundOn());
        screen = Run("tap 0 -250", "show");
        Assert.Contains("states: PlayState", screen);
        Assert.DoesNotContain("TutorialAnimationState", screen);
    }
}
