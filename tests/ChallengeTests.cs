using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    DNButtonChallenge[] ListButtons()
    {
        var list = new List<DNButtonChallenge>();
        foreach (Transform t in GameObject.Find("buttons").transform)
            list.Add(t.GetComponent<DNButtonChallenge>());
        return list.ToArray();
    }

    [Fact]
    public void ChallengeIsCompletedOnceThenTheNextFails()
    {
        string screen = Run("wait 3", "tap 0 -650", "wait 1", "show");
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState", screen);
        DNButtonChallenge[] buttons = ListButtons();
        Assert.Equal(new Challenges().all.Length, buttons.Length);
        Assert.False(buttons[0].lockIcon.activeSelf);
        for (int i = 1; i < buttons.Length; i++)
            Assert.True(buttons[i].lockIcon.activeSelf);

        screen = Run("tap -330 440", "wait 1", "show");
        Assert.Contains("text header @0,380 \"Challenge 1\"", screen);
        Assert.Contains("text descriptionText @0,120 \"- Score 10 points.\"", screen);
        Assert.Contains("button buttonPlay", screen);

        // Play: nine points come as rope cuts report them, the tenth from a real shot at the level's rope.
        screen = Run("tap 0 -220", "wait 2", "show");
        Assert.Contains("text challengeStatus @70,790 \"0/10\"", screen);
        PlayState.GetInstance().AddScore(9);
        screen = Run("drag 0 0 -218 -335", "wait 1.5", "show");
        Assert.Contains("\"10/10\"", screen);
        Assert.True(Data.IsChallengeCompleted(0));
        Assert.Equal(20, Data.GetCoins());

        // Back to the list: challenge 1 is marked done, challenge 2 is open.
        screen = Run("wait 3", "show");
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState", screen);
        buttons = ListButtons();
        Assert.True(buttons[0].checkMark.enabled);
        Assert.False(buttons[1].lockIcon.activeSelf);
        Assert.True(buttons[2].lockIcon.activeSelf);

        // Challenge 2 is played and lost: its hangman dies, the game goes back to the list, nothing is won.
        screen = Run("tap -110 440", "wait 1", "tap 0 -220", "wait 2", "show");
        Assert.Contains("\"0/5\"", screen);
        screen = Run("wait 25", "show");
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState", screen);
        Assert.False(Data.IsChallengeCompleted(1));
        Assert.Equal(20, Data.GetCoins());
        Assert.True(ListButtons()[2].lockIcon.activeSelf);

        // Challenge 1 won again pays nothing more.
        Run("tap -330 440", "wait 1", "tap 0 -220", "wait 2");
        PlayState.GetInstance().AddScore(10);
        Assert.Contains("states: PlayState MainMenuState SelectChallengeState", Run("wait 4", "show"));
        Assert.Equal(20, Data.GetCoins());
    }
}
