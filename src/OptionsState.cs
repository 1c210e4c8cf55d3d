/*
 * Settings screen with credits, remove-ads purchase, tutorial replay and back. Init hides the IAP
 * button and moves the credits button into its slot. Back and tutorial play the hide tweens and
 * act after 0.8 s. Remove-ads takes effect only in the purchase success callback.
 */
using UnityEngine;
using DG.Tweening;

public class OptionsState : DNGameState {
    public DNButtonUpDownIcon buttonCredits;
    public DNButtonSound buttonSound;
    public DNButtonUpDownIcon buttonIAP;
    public DNButtonUpDownText buttonNoAds;
    public DNButtonUpDownText buttonTutorial;
    public DNButtonUpDownIcon buttonBack;
    public GameObject settingsLabel;

	public override void Init()
    {
        buttonCredits.SetHandler(OnCreditsTouch);
        buttonIAP.SetHandler(OnIAPTouch);
        buttonNoAds.SetHandler(OnNoAdsTouch);
        buttonTutorial.SetHandler(OnTutorialTouch);
        buttonBack.SetHandler(OnBackTouch);
        buttonIAP.gameObject.SetActive(false);
        // Credits takes the parent and local position of the hidden IAP button.
        buttonCredits.transform.SetParent(buttonIAP.transform.parent);
        buttonCredits.transform.localPosition = buttonIAP.transform.localPosition;
    }

    void OnCreditsTouch()
    {
        // With DEBUG_MODE the credits button adds 1000 coins instead of opening credits.
        if (Constants.DEBUG_MODE)
        {
            GameData.GetInstance().AddCoins(1000);
        }
        else
        {
            DNStateManager.GetInstance().PushState(States.CREDITS_STATE);
        }
    }

    void OnIAPTouch()
    {

    }

    void OnNoAdsTouch()
    {
        BillingManager.GetInstance().BuyItem("remove_ads", () => {
            GameData.GetInstance().RemoveAds();
        });
    }

    void OnTutorialTouch()
    {
        GameData.GetInstance().SetNeedShowTutorial();
        PlayState.GetInstance().CompleteBowMovingTween();
        PlayState.GetInstance().ScrollToFirstLevel();
        RunHideGuiTweens();
        // After 0.8 s the game starts without a touch point. Two pops then remove this screen and
        // the main menu under it before the tutorial is pushed.
        AddGameObject(new DNTimer(() => {
            PlayState.GetInstance().RunGame(Constants.OUT_OF_BOUNDS_POS);
            DNStateManager.GetInstance().PopState(); 
            DNStateManager.GetInstance().PopState();
            DNStateManager.GetInstance().PushState(States.TUTORIAL_ANIMATION_STATE);
        }, 0.8f));
    }

    void OnBackTouch()
    {
        MainMenuState.GetInstance().ScrollBack();
        RunHideGuiTweens();
        // The main menu starts scrolling back at once, while the pop waits 0.8 s for the hide
        // tweens.
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.8f));
    }

    public override void OnAndroidBackTouch()
    {
        OnBackTouch();
    }
}
