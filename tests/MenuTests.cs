/*
 * Drives the menus with player commands (waits, taps, back) and checks the state stack, shown
 * texts, stored data and engine flags after each step. It covers the options with credits, a
 * refused no-ads purchase, the tutorial replay, the quit prompt with its save on closing, and the
 * texts under a Russian system language.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void OptionsCreditsNoAdsAndTutorialAgain()
    {
        // The tutorial is marked as seen first, so NeedShowTutorial being true at the end can only
        // come from the options' tutorial button.
        Data.OnTutorialShowed();
        Assert.Equal("states: PlayState MainMenuState OptionsState", Stack(Run("wait 3", "tap 300 -650", "wait 1", "show")));
        Assert.Equal("states: PlayState MainMenuState OptionsState CreditsState", Stack(Run("tap 150 250", "wait 0.5", "show")));
        Assert.Equal("states: PlayState MainMenuState OptionsState", Stack(Run("tap 0 -370", "wait 1", "show")));

        // After the purchase tap the options stay open and the coins stay at zero, so a refused
        // purchase changes nothing.
        Assert.Contains("purchase failed: PaymentDeclined", Logged("tap 0 -20", "wait 0.5")); // unpaid: the store refuses
        Assert.Equal("states: PlayState MainMenuState OptionsState", Stack(Run("show")));
        Assert.Equal(0, Data.GetCoins());

        string tutorial = Run("tap 0 -240", "wait 1.5", "show");
        Assert.Equal("states: PlayState TutorialAnimationState", Stack(tutorial));
        Assert.Contains("\"Shoot the rope to save hanged people.\"", tutorial);
        Assert.True(Data.NeedShowTutorial());
    }

    [Fact]
    public void BackOnMainMenuAsksToQuit()
    {
        string quit = Run("wait 3", "back", "wait 0.5", "show");
        Assert.Equal("states: PlayState MainMenuState QuitState", Stack(quit));
        Assert.Contains("\"Would you like to exit?\"", quit);
        Assert.Equal("states: PlayState MainMenuState", Stack(Run("tap 190 -130", "wait 1", "show")));
        // Choosing to stay closes only the prompt and sets no quit request.
        Assert.False(Engine.quitRequested);

        Data.SetSound(false); // not saved yet
        Run("back", "wait 0.5", "tap -190 -130");
        Assert.True(Engine.quitRequested);
        Restart(); // the application lost its focus as it closed, and saved
        Run("wait 1");
        Assert.False(Data.IsSoundOn());
    }

    [Fact]
    public void RussianSystemLanguageGivesRussianTexts()
    {
        // The system language is set before any frame runs, so the menu is built with Russian
        // texts.
        Application.systemLanguage = SystemLanguage.Russian;
        string menu = Run("wait 3", "show");
        Assert.Contains("\"Коснитесь, чтобы играть\"", menu);
        Assert.Contains("\"Настройки\"", menu);
        // This opens challenge select, taps the first challenge and starts it, then waits 18 s so
        // its hangman dies and the failure text shows.
        string failed = Run("tap 0 -650", "wait 1", "tap -330 440", "wait 1", "tap 0 -220", "wait 18", "show");
        Assert.Contains("text text @0,0 \"Испытание провалено!\"", failed); // the first challenge's hangman died
    }
}
