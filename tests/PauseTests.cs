/*
 * Checks that the pause opens by its button, by back and by losing focus, that play stands still
 * under it, and that it can resume play or exit to the main menu.
 */
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void PauseByButtonBackAndFocusThenContinueAndExit()
    {
        Play.StartGame();
        Assert.Equal("states: PlayState PauseState", Stack(Run("tap -400 790", "show")));
        Run("wait 30"); // longer than a hangman lives: the game stands still under the pause
        Assert.Equal("states: PlayState", Stack(Run("tap -170 -300", "wait 3", "show")));
        Assert.Contains("#body", Run("show body"));

        Assert.Equal("states: PlayState PauseState", Stack(Run("back", "wait 0.5", "show")));
        // A second back while paused resumes play, so back toggles the pause.
        Assert.Equal("states: PlayState", Stack(Run("back", "wait 1", "show")));

        Assert.Equal("states: PlayState PauseState", Stack(Run("focus off", "wait 0.5", "show")));
        Run("focus on", "wait 0.5");
        Assert.Equal("states: PlayState MainMenuState", Stack(Run("tap 170 -300", "wait 2", "show")));
        Assert.Contains("\"Tap to play\"", Run("show"));
    }
}
