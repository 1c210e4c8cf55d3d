/*
 * Fades a full-height white sprite in over transitionTime, then switches to the play state, sets
 * it up with the stored challenge and flag, and pushes a shade-out state with the same duration.
 * SetData and SetTransitionTime must be called right after the push, before the fade ends, because
 * OnEndShow reads both fields only then.
 */
using UnityEngine;
using DG.Tweening;

public class ChallengeToPlayStateTransitionState : DNGameState {
    int number;
    bool forAds;
    float transitionTime = 0.4f;

	public ChallengeToPlayStateTransitionState()
    {
    }

    public void SetData(int number, bool for_ads)
    {
        this.number = number;
        forAds = for_ads;
    }

    public override void Init()
    {
        var sprite = Utils.CreateSprite("white");
        // Scales the sprite to 1000 units wide and to screen height, whatever its source size.
        sprite.transform.localScale = new Vector3(1000 / sprite.bounds.size.x, Constants.SCREEN_HEIGHT / sprite.bounds.size.y);
        sprite.color = new Color(1, 1, 1, 0);

        sprite.DOFade(1, transitionTime).OnComplete(OnEndShow);

        Utils.InitZ(sprite.transform);
    }

    public void SetTransitionTime(float tm)
    {
        transitionTime = tm;
    }

    void OnEndShow()
    {
        // The init type is set before ChangeState, and the challenge is configured and started on
        // the new play state instance afterwards.
        PlayState.SetChallengeInitType();
        DNStateManager.GetInstance().ChangeState(States.PLAY_STATE);
        PlayState.GetInstance().RunChallenge(number, forAds);
        PlayState.GetInstance().LoadFirstLevel();
        PlayState.GetInstance().RunChallengeGame();
        DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
    }
}
