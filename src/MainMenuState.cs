/*
 * Main menu. The shop, options and challenges buttons slide the menu left by 1500 units, scroll
 * the play state to an empty level and push the chosen state; ScrollBack reverses the slide. A
 * touch no button takes starts the endless game at the touch point, pops the menu and may push the
 * tutorial. Init sets the static instance, and transitionNow keeps a second touch from starting
 * the game again.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuState : DNGameState {
    public DNButtonUpDownIcon buttonShop;
    public DNButtonUpDownIcon buttonOptions;
    public GameObject tapToStartLabel;
    public DNButtonUpDownIcon buttonAchievements;
    public GameObject allContainer;
    public SpriteRenderer challengesHint;
    public SpriteRenderer shopHint;

    bool transitionNow;

    static MainMenuState g_instance;

    public static MainMenuState GetInstance()
    {
        return g_instance;
    }

    public override void Init()
    {
        g_instance = this;
        buttonShop.SetHandler(OnShopTouch);
        buttonOptions.SetHandler(OnOptionsTouch);
        buttonAchievements.SetHandler(OnChallengesTouch);
        // The challenge hint is hidden, and its hint animators are destroyed, when all challenges
        // are done, there is no best score yet, or a challenge has been played.
        if (GameData.GetInstance().GetChallengesCompleted() == new Challenges().all.Length || GameData.GetInstance().GetBestScore() == 0 ||
            GameData.GetInstance().ChallengePlayed())
        {
            challengesHint.gameObject.SetActive(false);
            Destroy(challengesHint.GetComponent<DNAnimatorShowScaleHint>());
            Destroy(buttonAchievements.GetComponent<DNAnimatorShowScaleHint>());
        }

        // The shop hint shows only with at least 200 coins and at least one locked skin.
        shopHint.gameObject.SetActive(200 <= GameData.GetInstance().GetCoins() && GameData.GetInstance().HasLockedSkins());
    }

    void OnShopTouch()
    {
        // DOKill first, so a running ScrollBack doesn't compete with the new slide.
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-1500, 0.8f).SetEase(Ease.OutQuart);
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
        DNStateManager.GetInstance().PushState(States.SHOP_STATE);
    }

    public void SetOutOfScreen()
    {
        allContainer.transform.DOKill();
        // Places the menu where the slide-out ends, without a tween, keeping y and z.
        allContainer.transform.localPosition = new Vector3(-1500, allContainer.transform.localPosition.y, allContainer.transform.localPosition.z);
    }

    void OnChallengesTouch()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-1500, 0.8f).SetEase(Ease.OutQuart);
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
        DNStateManager.GetInstance().PushState(States.SELECT_CHALLENGE_STATE);
    }

    void OnOptionsTouch()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-1500, 0.8f).SetEase(Ease.OutQuart);
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
        DNStateManager.GetInstance().PushState(States.OPTIONS_STATE);
    }

    public void ScrollBack()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutQuart);
        PlayState.GetInstance().ScrollToFirstLevel();
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        // A touch handled by a button doesn't start the game.
        if (base.OnMouseDown(pos))
        {
            return true;
        }
        if (transitionNow)
        {
            return false;
        }
        
        KillTweensRunHideAnim();
        PlayState.GetInstance().RunGame(pos);
        PlayState.GetInstance().AddMainMenuAnim(transform);
        DNStateManager.GetInstance().PopState();

        StatisticsManager.GetInstance().Report("event_run_endless_game");

        if (GameData.GetInstance().NeedShowTutorial())
        {
            DNStateManager.GetInstance().PushState(States.TUTORIAL_ANIMATION_STATE);
        }

        // Returns false even after starting the game.
        return false;
    }

    void KillTweensRunHideAnim()
    {
        transitionNow = true;
        RunHideGuiTweens();
    }

    public override void OnAndroidBackTouch()
    {
        // The back key on the menu pushes the quit state instead of leaving directly.
        DNStateManager.GetInstance().PushState(States.QUIT_STATE);
    }

    /// <summary>
    /// Set by RunTutorialAfterResume and read when a state above this one has been popped.
    /// </summary>
    bool runAfterResume;
    public void RunTutorialAfterResume()
    {
        runAfterResume = true;
    }

    public override void OnPopStateOver()
    {
        if (runAfterResume)
        { 
            KillTweensRunHideAnim();
            // Same start as a touch, but at OUT_OF_BOUNDS_POS instead of a touch point and without
            // the statistics report.
            PlayState.GetInstance().RunGame(Constants.OUT_OF_BOUNDS_POS);
            PlayState.GetInstance().AddMainMenuAnim(transform);
            DNStateManager.GetInstance().PopState();

            if (GameData.GetInstance().NeedShowTutorial())
            {
                DNStateManager.GetInstance().PushState(States.TUTORIAL_ANIMATION_STATE);
            }
        }
    }
}
