/*
 * Fades an opaque white sprite in over the screen, then rebuilds the state stack: a play state
 * with its first level loaded, the main menu pushed above it, and a shade-out state on top.
 * SetTransitionTime only affects the fade if it is called before Init.
 */
using UnityEngine;
using DG.Tweening;

public class PauseToMainMenuTransitionState : DNGameState {

    private float transitionTime = 0.7f;

    public PauseToMainMenuTransitionState() {
    }

    public override void Init() {
        SpriteRenderer shadeSprite = Utils.CreateSprite("white");
        // Dividing by the sprite's own size makes it 1000 units wide and screen-high.
        shadeSprite.transform.localScale = new Vector3(1000.0f / shadeSprite.bounds.size.x, Constants.SCREEN_HEIGHT / shadeSprite.bounds.size.y);
        shadeSprite.color = new Color(1,1,1,0);
        shadeSprite.DOFade(1.0f, transitionTime).OnComplete(OnEndShow);
        Utils.InitZ(shadeSprite.transform);
    }

    public void SetTransitionTime(float tm) {
        transitionTime = tm;
    }

    private void OnEndShow() {
        PlayState.SetEndlessInitType();
        DNStateManager.GetInstance().ChangeState(States.PLAY_STATE);
        PlayState.GetInstance().LoadFirstLevel();
        DNStateManager.GetInstance().PushState(States.MAIN_MENU_STATE);
        // The shade-out reuses this duration, so it matches the fade-in.
        DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
    }
}
