using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fades a white full-screen sprite in after a challenge ends, then rebuilds the endless play
/// state with the main menu off screen and the challenge list over it, and fades back out through
/// ShadeOutState.
/// </summary>
public class PlayToChallengeTransitionState : DNGameState {
    float transitionTime = 0.4f;

    /// <summary>
    /// The challenge list reads completion and locks from GameData, which PlayState has already
    /// updated, so nothing of this is kept.
    /// </summary>
    public void SetData(int number, bool complete, bool for_ads)
    {
    }

    public override void Init()
    {
        var sprite = Utils.CreateSprite("white");
        sprite.transform.localScale = new Vector3(1000 / sprite.bounds.size.x, Constants.SCREEN_HEIGHT / sprite.bounds.size.y);
        sprite.color = new Color(1, 1, 1, 0);

        sprite.DOFade(1, transitionTime).OnComplete(OnEndShow);

        Utils.InitZ(sprite.transform);
    }

    void OnEndShow()
    {
        PlayState.SetEndlessInitType();
        DNStateManager.GetInstance().ChangeState(States.PLAY_STATE);
        PlayState.GetInstance().LoadFirstLevel();
        DNStateManager.GetInstance().PushState(States.MAIN_MENU_STATE);
        MainMenuState.GetInstance().SetOutOfScreen();
        DNStateManager.GetInstance().PushState(States.SELECT_CHALLENGE_STATE);
        DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
    }
}
