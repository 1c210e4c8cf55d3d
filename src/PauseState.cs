/*
 * Pause popup for challenge play. It shows the challenge number and text, and it either resumes by
 * popping itself after the hide tweens or exits through a transition state to the main menu.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PauseState : DNGameState {
    public DNButtonUpDownIcon continueButton;
    public DNButtonUpDownIcon exitButton;
    public Text challenge;
    public Text challengeNumber;

    public void SetChallengeText(int number, string text) {
        // The number is zero-based and is shown plus one.
        challengeNumber.text = DNStringManager.GetInstance().GetString("CHALLENGE") + " " + (number + 1);
        challenge.text = text;
    }

    public override void Init() {
        exitButton.SetHandler(OnExitTouch);
        continueButton.SetHandler(OnContinueTouch);
    }

    void OnContinueTouch() {
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.7f, 1));
    }

    void OnExitTouch() {
        // Play state tweens are stopped before the transition state is pushed over this one.
        PlayState.GetInstance().KillTweens();
        DNStateManager.GetInstance().PushState<PauseToMainMenuTransitionState>();
    }

    public override void OnAndroidBackTouch() {
        OnContinueTouch();
    }
}
