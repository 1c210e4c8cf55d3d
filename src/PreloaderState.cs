using UnityEngine;
using DG.Tweening;

/// <summary>
/// First state. It starts the services, shows the logo once per run, and builds the play state with
/// the main menu over it once Levels has started.
/// </summary>
public class PreloaderState : DNGameState {

    private float logoTime = 0.0f;
    private float transitionTime = 0.4f;

    public override void Init()
    {
        AdsManger.GetInstance().Init();
        AchievementsManager.GetInstance().Init();
        BillingManager.GetInstance().Init();

        if (!GameData.GetInstance().IsLogoShowed())
        {
            GameData.GetInstance().LogoShowed();
            logoTime = 1.5f;

            SpriteRenderer background = Utils.CreateSprite("white");
            background.transform.localScale = new Vector3(1000.0f / background.bounds.size.x, Constants.SCREEN_HEIGHT / background.bounds.size.y);
            Utils.InitZ(background.transform);

            SpriteRenderer logo = Utils.CreateSprite("logo");
            Utils.InitZ(logo.transform);
            logo.transform.localPosition = new Vector3(0, 0, logo.transform.localPosition.z - 0.1f);
            logo.color = new Color(1, 1, 1, 0);
            logo.DOFade(1.0f, 0.4f);
        }
    }

    /// <summary>
    /// Levels sets its instance in Start, so the play state is built only once GetInstance
    /// answers.
    /// </summary>
    public override void UpdateLogic(float dt)
    {
        base.UpdateLogic(dt);

        if (liveTime > logoTime && Levels.GetInstance() != null)
        {
            PlayState.SetEndlessInitType();
            DNStateManager.GetInstance().ChangeState(States.PLAY_STATE);
            PlayState.GetInstance().LoadFirstLevel();
            DNStateManager.GetInstance().PushState(States.MAIN_MENU_STATE);
            // The logo sits on white, so the menu fades in from white as after the pause transition.
            if (logoTime > 0)
            {
                DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
            }
        }
    }
}
