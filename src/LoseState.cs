/*
 * Game-over screen. InitData stores the static instance, fills the score labels and coin panel,
 * wires the buttons, runs the message resolver and may offer the rate window. Init slides the
 * container in from the right on water levels and from below otherwise. From here the screen
 * slides aside for the gift or new-skin states, and ScrollBack brings it back and replays the
 * come-back event to its messages. Restart slides it off and replaces it with the main menu, and
 * scrollingToAnotherState blocks the rate window during these moves.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoseState : DNGameState
{
    public DNButtonUpDownIcon buttonRestart;
    public DNButtonUpDownIcon buttonRate;
    public DNButtonUpDownIcon buttonShare;
    public Text bestScoreLabel;
    public Text scoreLabel;
    public GameObject ribbonRecord;
    public CoinsPanel coins;
    public GameObject container;

    /// <summary>
    /// Set in InitData, not Init, so GetInstance returns this screen only once InitData has run.
    /// </summary>
    public static LoseState g_instance;

    MessageResolver messageResolver;
    public GameObject topContainer;

    bool highscore;
    MessageResolver.Event comeBackEvent;
    /// <summary>
    /// True while the container moves toward another state; ShowRateWindow does nothing while it is
    /// set.
    /// </summary>
    bool scrollingToAnotherState;

    public static LoseState GetInstance()
    {
        return g_instance;
    }

    public override void Init()
    {
        base.Init();

        AdsManger.GetInstance().CacheRewardedVideo();

        if (PlayState.GetInstance().IsWaterLevel())
        {
            // Water levels slide in from x = 1500, others from 1.5 screen heights below.
            container.transform.localPosition = new Vector3(1500, 0);
            container.transform.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutQuart).OnComplete(OnShowComplete);
        }
        else
        {
            container.transform.localPosition = new Vector3(0, -Constants.SCREEN_HEIGHT * 1.5f);
            container.transform.DOLocalMoveY(0, 0.8f).SetEase(Ease.OutQuart).OnComplete(OnShowComplete);
        }
    }

    void OnShowComplete()
    {
        coins.transform.SetParent(topContainer.transform);

        if (highscore)
        {
            DNSoundManager.GetInstance().PlaySound("new_highscore");            
        }
    }

    public void InitData(bool highscore, int score)
    {
        g_instance = this;

        this.highscore = highscore;

        scoreLabel.text = score.ToString();
        bestScoreLabel.text = DNStringManager.GetInstance().GetString("BEST_SCORE") + ": " + GameData.GetInstance().GetBestScore();
        AdsManger.GetInstance().OnEndGameplay();
        if (highscore)
        {
            bestScoreLabel.gameObject.SetActive(false);
            ribbonRecord.SetActive(true);
            // On a new best score the best-score line is hidden, and the score label rises to y =
            // 400 after 0.7 s.
            scoreLabel.transform.DOLocalMoveY(400, 0.4f).SetDelay(0.7f);
        }
        else
        {
            bestScoreLabel.gameObject.SetActive(true);
            ribbonRecord.SetActive(false);
        }

        buttonRestart.SetHandler(OnRestartTouch);
        buttonRate.SetHandler(ShowRateWindow);
        coins.SetValue(GameData.GetInstance().GetCoins());

        // The resolver is created only here, and OnRestartTouch and OnScrollBackFinished both use
        // it.
        ResolveMessages();

        // Besides buttonRate, the rate window is offered only for a new best score above 15, and
        // it is delayed by 1.9 s.
        if (GameData.GetInstance().NeedShowRate() && highscore && score > 15)
        {
            AddGameObject(new DNTimer(()=>{ShowRateWindow(); }, 1.9f));
        }

        if (GameData.GetInstance().GetGiftsTaken() >= 1)
        {
            Utils.CheckSheduleLocalNotifications();
        }

        buttonShare.SetHandler(OnShareTouch);
        GameData.GetInstance().Save();
    }

    void ResolveMessages()
    {
        messageResolver = new MessageResolver();
        AddGameObject(messageResolver);
        messageResolver.SetTransform(container.transform);
        messageResolver.ResolveMessages();
    }

    void OnShareTouch()
    {
        // Every "%" in the localized message is replaced by the displayed score text.
        var text = DNStringManager.GetInstance().GetString("SHARE_NEW_BEST_MESSAGE").Replace("%", scoreLabel.text);
        NativeShare.GetInstance().ShareScreenshotWithText(text);
    }

    void OnRestartTouch()
    {
        messageResolver.HideAllLines();
        RunHideGuiTweens();
        // Restart goes through the main menu: the play state scrolls to the first level while the
        // container slides right, and after 0.8 s this state is replaced by a new main menu.
        PlayState.GetInstance().ScrollToFirstLevel();
        container.transform.DOLocalMoveX(1500, 0.8f).OnComplete(OnMainMenuTransitionComplete);
        scrollingToAnotherState = true;
    }

    public void GoUnlockNewSkin()
    {
        // Slides left, and when the slide ends this state is popped and replaced by the unlock
        // state with a random skin id.
        container.transform.DOLocalMoveX(-1500, 0.8f).OnComplete(OnUnlockNewSkinTransitionComplete);
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
        scrollingToAnotherState = true;
    }

    void OnUnlockNewSkinTransitionComplete()
    {
        DNStateManager.GetInstance().PopState();
        (DNStateManager.GetInstance().PushState(States.UNLOCK_NEW_SKIN_STATE) as UnlockNewSkinState).InitData(GameData.GetInstance().GetRandomSkinID());
    }

    void OnMainMenuTransitionComplete()
    {
        DNStateManager.GetInstance().PopState();
        DNStateManager.GetInstance().PushState(States.MAIN_MENU_STATE);
    }

    public override void OnAndroidBackTouch()
    {
        // The back key acts as restart.
        OnRestartTouch();
    }

    public void GoGiftState(int gift_value, MessageResolver.Event come_back_event)
    {
        // Kept so OnScrollBackFinished can replay it to the shown messages on return.
        comeBackEvent = come_back_event;
        // No completion callback: the gift state is pushed over this one at once, and this screen
        // waits off screen until GiftState calls ScrollBack.
        container.transform.DOLocalMoveX(-1500, 0.8f);
        PlayState.GetInstance().ScrollToGiftLevel();
        (DNStateManager.GetInstance().PushState(States.GIFT_STATE) as GiftState).SetCoinsValue(gift_value);
        scrollingToAnotherState = true;
    }

    public void ScrollBack()
    {
        // DOKill stops a slide-out that is still running, so the return tween starts from wherever
        // the container is.
        container.transform.DOKill();
        container.transform.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutQuart).OnComplete(OnScrollBackFinished);
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_LEFT);
        scrollingToAnotherState = true;
    }
                
    void OnScrollBackFinished()
    {
        // Runs in order: the come-back event, then the gold change message, then the coin
        // animation. Clearing the flag last allows the rate window again.
        messageResolver.SendMessageToShowedMessages(comeBackEvent);
        messageResolver.SendMessage(MessageResolver.Event.changeGold);
        coins.RunChangeValueAnimation();
        scrollingToAnotherState = false;
    }

    void ShowRateWindow()
    {
        if (!scrollingToAnotherState)
        { 
            DNStateManager.GetInstance().PushState(States.RATE_STATE);
        }
    }
}
