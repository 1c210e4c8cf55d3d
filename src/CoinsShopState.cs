/*
 * Coin pack store screen layered over the shop state. It fills prices from the billing manager,
 * and a button touch starts a purchase. On success it adds that pack's coins and refreshes the
 * shop's coin panel. Touches are passed on to the shop state, and going back slides this screen
 * off while the main menu and the shop scroll back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinsShopState : DNGameState {
    public GameObject allContainer;
    public Text price1;
    public Text price2;
    public Text price3;
    public Text price4;

    public DNGuiObject buttonCoins1;
    public DNGuiObject buttonCoins2;
    public DNGuiObject buttonCoins3;
    public DNGuiObject buttonCoins4;
    public DNGuiObject buttonBack;


    public override void Init()
    {
        base.Init();
        price1.text = BillingManager.GetInstance().GetProductPrice("coins_pack_1");
        price2.text = BillingManager.GetInstance().GetProductPrice("coins_pack_2");
        price3.text = BillingManager.GetInstance().GetProductPrice("coins_pack_3");
        price4.text = BillingManager.GetInstance().GetProductPrice("coins_pack_4");
        buttonBack.SetHandler(GoMainMenu);

        // Each button maps a product id to a fixed coin amount, which is credited only in the
        // success callback of BuyItem.
        buttonCoins1.SetHandler(() => {
            BillingManager.GetInstance().BuyItem("coins_pack_1", () => {
                OnBuyPack(1000);
            }); });

        buttonCoins2.SetHandler(() => {
            BillingManager.GetInstance().BuyItem("coins_pack_2", () => {
                OnBuyPack(2400);
            });});

        buttonCoins3.SetHandler(() => {
            BillingManager.GetInstance().BuyItem("coins_pack_3", () => {
                OnBuyPack(6750);
            });});

        buttonCoins4.SetHandler(() => {
            BillingManager.GetInstance().BuyItem("coins_pack_4", () =>
            {
                OnBuyPack(15000);
            });});
    }

    void OnBuyPack(int value)
    {
        GameData.GetInstance().AddCoins(value);
        // The panel shows the new total read back from GameData, not the amount just added.
        ShopState.GetInstance().coinsPanel.SetValue(GameData.GetInstance().GetCoins());
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        base.OnMouseDown(pos);
        // The base result is ignored; the shop state's answer decides whether the touch was
        // handled.
        return ShopState.GetInstance().OnMouseDown(pos);
    }

    public void GoMainMenu()
    {
        // Buttons are disabled first so no purchase can start during the 0.8 s slide; PopState
        // runs when the slide ends.
        DisableAllButtons();
        MainMenuState.GetInstance().ScrollBack();
        allContainer.transform.DOLocalMoveX(1500, 0.8f).OnComplete(DNStateManager.GetInstance().PopState);
        ShopState.GetInstance().GoMainMenu();
    }
}
