using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuOverFirstLevel()
    {
        string screen = Run("wait 3", "show");
        Assert.Contains("states: PlayState MainMenuState", screen);
    }
}
