using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Skins tab of ShopState: every skin as a button on two pages, turned by a swipe. An unlocked
/// skin is worn on tap; a locked one is bought for 200 coins and worn.
/// </summary>
public class SkinsState : DNSwipableGameState {

    const int SKIN_PRICE = 200;

    public GameObject allContainer;
    public GameObject pages;
    public DNGuiObject buttonBack;

    CoinsPanel coinsPanel;
    List<DNButtonUpDownIcon> skinButtons = new List<DNButtonUpDownIcon>();
    int page;

    public override void Init()
    {
        base.Init();
        coinsPanel = ShopState.GetInstance().coinsPanel;
        buttonBack.SetHandler(GoMainMenu);

        // Skins below half the count go on the first page, three to a row; the second page lies
        // one screen width to the right.
        int half = GameData.GetInstance().TotalSkinsCount() / 2;
        for (int i = 0, n = GameData.GetInstance().TotalSkinsCount(); i < n; i++)
        {
            int cell = i < half ? i : i - half;
            GameObject obj = CreateResource("skin_button", pages.transform);
            obj.name = "skin_" + i;
            obj.transform.localPosition = new Vector3((i < half ? 0 : 1000) + (cell % 3 - 1) * 280, 330 - (cell / 3) * 250, 0);

            DNButtonUpDownIcon button = obj.GetComponent<DNButtonUpDownIcon>();
            button.icon.sprite = Resources.Load<Sprite>("skins/skin_" + i + "/body_skin_" + i);
            obj.transform.Find("price").GetComponent<Text>().text = SKIN_PRICE.ToString();
            int skin_id = i;
            button.SetHandler(() => OnSkinTouch(skin_id));
            AddGameObject(button);
            AddGuiObject(button);
            skinButtons.Add(button);
        }

        page = GameData.GetInstance().IsCurrentSkinInFirstHalf() ? 0 : 1;
        pages.transform.localPosition = new Vector3(-1000 * page, 0);
        UpdateButtons();
    }

    void UpdateButtons()
    {
        for (int i = 0; i < skinButtons.Count; i++)
        {
            Transform t = skinButtons[i].transform;
            bool unlocked = GameData.GetInstance().IsSkinUnlocked(i);
            t.Find("lockIcon").gameObject.SetActive(!unlocked);
            t.Find("price").gameObject.SetActive(!unlocked);
            t.Find("checkMark").gameObject.SetActive(i == GameData.GetInstance().GetCurrentSkinID());
        }
    }

    void OnSkinTouch(int skin_id)
    {
        if (GameData.GetInstance().IsSkinUnlocked(skin_id))
        {
            GameData.GetInstance().SetCurrentSkin(skin_id);
        }
        else if (GameData.GetInstance().GetCoins() >= SKIN_PRICE)
        {
            DNSoundManager.GetInstance().PlaySound("buy");
            GameData.GetInstance().BuySkin(skin_id);
            GameData.GetInstance().SetCurrentSkin(skin_id);
            coinsPanel.SetValue(GameData.GetInstance().GetCoins());
        }
        else
        {
            // As in UpgradesState: finishing the last shake first keeps the panel in place.
            coinsPanel.transform.DOComplete();
            coinsPanel.transform.DOShakePosition(0.3f, 20, 10);
        }
        UpdateButtons();
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        base.OnMouseDown(pos);

        // As in UpgradesState, ShopState decides whether the touch was consumed.
        return ShopState.GetInstance().OnMouseDown(pos);
    }

    /// <summary>
    /// A fast horizontal swipe turns the page; the buttons are then released off screen, so the
    /// swipe never taps a skin.
    /// </summary>
    public override bool OnMouseUp(Vector2 pos)
    {
        Vector2 speed = CalcSpeed();
        if (Mathf.Abs(speed.x) > 500f && Mathf.Abs(speed.x) > Mathf.Abs(speed.y))
        {
            page = speed.x < 0 ? 1 : 0;
            pages.transform.DOKill();
            pages.transform.DOLocalMoveX(-1000 * page, 0.4f).SetEase(Ease.OutQuart);
            return base.OnMouseUp(Constants.OUT_OF_BOUNDS_POS);
        }

        return base.OnMouseUp(pos);
    }

    void GoMainMenu()
    {
        DisableAllButtons();
        MainMenuState.GetInstance().ScrollBack();
        allContainer.transform.DOLocalMoveX(1500, 0.8f).OnComplete(DNStateManager.GetInstance().PopState);
        ShopState.GetInstance().GoMainMenu();
    }

    public override void OnAndroidBackTouch()
    {
        GoMainMenu();
    }
}
