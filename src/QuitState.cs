using UnityEngine;

/// <summary>
/// Exit question over the main menu; no, back or a touch outside the modal closes it.
/// </summary>
public class QuitState : DNGameState {

    public DNGuiObject buttonYes;
    public DNGuiObject buttonNo;

    public override void Init()
    {
        base.Init();
        buttonYes.SetHandler(OnYesTouch);
        buttonNo.SetHandler(OnNoTouch);
    }

    void OnYesTouch()
    {
        Application.Quit();
    }

    void OnNoTouch()
    {
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.55f));
    }

    public override void OnAndroidBackTouch()
    {
        OnNoTouch();
    }
}
