using UnityEngine;
using DG.Tweening;

/// <summary>
/// Reached from the lose screen: InitData buys and wears a new skin and shows it on a hangman.
/// </summary>
public class UnlockNewSkinState : DNGameState {

    public GameObject container;
    public SpriteRenderer torso;
    public SpriteRenderer leftUpperHand;
    public SpriteRenderer rightUpperHand;
    public DNGuiObject buttonShare;
    public DNGuiObject buttonContinue;

    public override void Init()
    {
        base.Init();
        buttonShare.SetHandler(OnShareTouch);
        buttonContinue.SetHandler(OnContinueTouch);
        // Comes in from the right, following the lose screen that slid out to the left.
        container.transform.localPosition = new Vector3(1500, 0);
        container.transform.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutQuart);
    }

    /// <summary>
    /// Charges the 200 coins, wears the skin and saves at once.
    /// </summary>
    public void InitData(int skin_id)
    {
        GameData.GetInstance().BuySkin(skin_id);
        GameData.GetInstance().SetCurrentSkin(skin_id);
        GameData.GetInstance().Save();

        // The same sprites as HangmanController.ApplySkin.
        string resourcesPath = "skins/skin_" + skin_id + "/";
        torso.sprite = Resources.Load<Sprite>(resourcesPath + "body_skin_" + skin_id);
        leftUpperHand.sprite = Resources.Load<Sprite>(resourcesPath + "hand_left_up_skin_" + skin_id);
        rightUpperHand.sprite = Resources.Load<Sprite>(resourcesPath + "hand_right_up_skin_" + skin_id);
    }

    void OnShareTouch()
    {
        NativeShare.GetInstance().ShareScreenshotWithText(DNStringManager.GetInstance().GetString(Strings.SHARE_NEW_SKIN_MESSAGE));
    }

    void OnContinueTouch()
    {
        RunHideGuiTweens();
        PlayState.GetInstance().ScrollToFirstLevel();
        container.transform.DOLocalMoveX(1500, 0.8f).OnComplete(OnMainMenuTransitionComplete);
    }

    void OnMainMenuTransitionComplete()
    {
        DNStateManager.GetInstance().PopState();
        DNStateManager.GetInstance().PushState(States.MAIN_MENU_STATE);
    }

    public override void OnAndroidBackTouch()
    {
        OnContinueTouch();
    }
}
