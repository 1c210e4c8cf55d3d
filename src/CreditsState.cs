/*
 * Credits screen whose back button and back key play the hide tweens and pop the state 0.55 s
 * later.
 */
using UnityEngine;
using DG.Tweening;

public class CreditsState : DNGameState {

    public DNGuiObject buttonBack;

    public override void Init()
    {
        base.Init();
        buttonBack.SetHandler(OnBackTouch);
    }


    void OnBackTouch()
    {
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.55f));
    }

    void OnHideEnded()
    {
        DNStateManager.GetInstance().PopState();
    }

    public override void OnAndroidBackTouch()
    {
        OnBackTouch();
    }
}
