using UnityEngine;

/// <summary>
/// Rate prompt over the lose screen. Showing it postpones the next prompt; rating stops it for good.
/// </summary>
public class RateState : DNGameState {

    private const string STORE_PAGE_URL = "YOUR_STORE_PAGE_URL";

    public DNGuiObject buttonRate;
    public DNGuiObject buttonClose;

    public override void Init()
    {
        base.Init();
        GameData.GetInstance().OnShowRate();
        buttonRate.SetHandler(OnRateTouch);
        buttonClose.SetHandler(OnCloseTouch);
    }

    void OnRateTouch()
    {
        GameData.GetInstance().OnRateClick();
        Application.OpenURL(STORE_PAGE_URL);
        OnCloseTouch();
    }

    void OnCloseTouch()
    {
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.55f));
    }

    public override void OnAndroidBackTouch()
    {
        OnCloseTouch();
    }
}
