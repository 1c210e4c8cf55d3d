/*
 * Runs the upgrades screen, where four upgrades each have a level bar, price text and buy button
 * backed by GameData. Init refreshes each row before wiring its handler. A purchase calls
 * GameData's buy method, then refreshes that row and the shared coin panel, while an unaffordable
 * tap shakes the panel. Touches go to ShopState, and leaving slides the container away before the
 * state is popped.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UpgradesState : DNGameState {

    public GameObject allContainer;
    public DNGuiObject buttonBack;
    public CoinsPanel coinsPanel;

    public UpgradesBar armorUpgradeBar;
    public DNGuiObject buttonBuyArmor;
    public Text armorBuyPrice;

    public UpgradesBar aimUpgradeBar;
    public DNGuiObject buttonBuyAim;
    public Text aimBuyPrice;

    public UpgradesBar healthUpgradeBar;
    public DNGuiObject buttonBuyHealth;
    public Text healthBuyPrice;

    public UpgradesBar rainbowUpgradeBar;
    public DNGuiObject buttonBuyRainbow;
    public Text rainbowBuyPrice;

    // Use this for initialization
    public override void Init() { 
        base.Init();
        // Uses ShopState's coin panel in place of the inspector field, so both screens update one
        // panel; ShopState's instance must exist before Init runs.
        coinsPanel = ShopState.GetInstance().coinsPanel;
        buttonBack.SetHandler(GoMainMenu);

        // Rows are refreshed before handlers are attached, and a row already at its maximum level
        // hides its button here.
        UpdateArmorButton();
        UpdateAimButton();
        UpdateHealthButton();
        UpdateRainbowButton();

        buttonBuyArmor.SetHandler(OnArmorBuyTouch);
        buttonBuyAim.SetHandler(OnAimBuyTouch);
        buttonBuyHealth.SetHandler(OnHealthBuyTouch);
        buttonBuyRainbow.SetHandler(OnRainbowBuyTouch);
	}

    /// <summary>
    /// Base handling runs first, then ShopState's answer becomes this state's result.
    /// </summary>
    public override bool OnMouseDown(Vector2 pos) {
        base.OnMouseDown(pos);

        return ShopState.GetInstance().OnMouseDown(pos);
    }

    void GoMainMenu() {
        // Buttons are disabled first so that no purchase or second back tap can act during the 0.8
        // s slide; the state is popped only when the slide completes.
        DisableAllButtons();
        MainMenuState.GetInstance().ScrollBack();
        allContainer.transform.DOLocalMoveX(1500, 0.8f).OnComplete(DNStateManager.GetInstance().PopState);
        ShopState.GetInstance().GoMainMenu();
    }

    public override void OnAndroidBackTouch() {
        GoMainMenu();
    }

    public void OnArmorBuyTouch() {
        
        // Having coins equal to the price is enough; the price is read before buying, so it is the
        // one for the current level.
        if (GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextArmorUpgradePrice()) {
            DNSoundManager.GetInstance().PlaySound("buy");
            GameData.GetInstance().BuyArmorUpgrade();
            UpdateArmorButton();
            coinsPanel.SetValue(GameData.GetInstance().GetCoins());
        }        
        else {
            // DOComplete finishes any running shake first, so repeated taps restart from the
            // resting spot instead of stacking offsets.
            coinsPanel.transform.DOComplete();
            coinsPanel.transform.DOShakePosition(0.3f, 20, 10);
        }
    }

    void UpdateArmorButton() {
        int armorUpgradeLevel = GameData.GetInstance().GetArmorUpgradeLevel();
        armorUpgradeBar.SetValue(armorUpgradeLevel);
        // At level 4 all four bars are lit and the button is hidden, while the price text keeps
        // its last value.
        if (armorUpgradeLevel < 4) {
            armorBuyPrice.text = GameData.GetInstance().GetNextArmorUpgradePrice().ToString();
        }
        else {
            buttonBuyArmor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as the armor row; the aim level also sets the dot count Trajectory builds.
    /// </summary>
    public void OnAimBuyTouch() {
        
        if (GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextAimUpgradePrice()) {
            DNSoundManager.GetInstance().PlaySound("buy");
            GameData.GetInstance().BuyAimUpgrade();
            UpdateAimButton();
            coinsPanel.SetValue(GameData.GetInstance().GetCoins());
        }        
        else {
            coinsPanel.transform.DOComplete();
            coinsPanel.transform.DOShakePosition(0.3f, 20, 10);
        }
    }

    void UpdateAimButton() {
        int aimUpgradeLevel = GameData.GetInstance().GetAimUpgradeLevel();
        aimUpgradeBar.SetValue(aimUpgradeLevel);
        if (aimUpgradeLevel < 4) {
            aimBuyPrice.text = GameData.GetInstance().GetNextAimUpgradePrice().ToString();
        }
        else {
            buttonBuyAim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as the armor row, for health.
    /// </summary>
    public void OnHealthBuyTouch() {
        
        if (GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextHealthUpgradePrice()) {
            DNSoundManager.GetInstance().PlaySound("buy");
            GameData.GetInstance().BuyHealthUpgrade();
            UpdateHealthButton();
            coinsPanel.SetValue(GameData.GetInstance().GetCoins());
        }        
        else {
            coinsPanel.transform.DOComplete();
            coinsPanel.transform.DOShakePosition(0.3f, 20, 10);
        }
    }

    void UpdateHealthButton() {
        int healthUpgradeLevel = GameData.GetInstance().GetHealthUpgradeLevel();
        healthUpgradeBar.SetValue(healthUpgradeLevel);
        if (healthUpgradeLevel < 4) {
            healthBuyPrice.text = GameData.GetInstance().GetNextHealthUpgradePrice().ToString();
        }
        else {
           buttonBuyHealth.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as the armor row, for rainbow.
    /// </summary>
    public void OnRainbowBuyTouch() {
        
        if (GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextRainbowUpgradePrice()) {
            DNSoundManager.GetInstance().PlaySound("buy");
            GameData.GetInstance().BuyRainbowUpgrade();
            UpdateRainbowButton();
            coinsPanel.SetValue(GameData.GetInstance().GetCoins());
        }        
        else {
            coinsPanel.transform.DOComplete();
            coinsPanel.transform.DOShakePosition(0.3f, 20, 10);
        }
    }

    void UpdateRainbowButton() {
        int rainbowUpgradeLevel = GameData.GetInstance().GetRainbowUpgradeLevel();
        rainbowUpgradeBar.SetValue(rainbowUpgradeLevel);
        if (rainbowUpgradeLevel < 4) {
            rainbowBuyPrice.text = GameData.GetInstance().GetNextRainbowUpgradePrice().ToString();
        }
        else {
            // Nothing in this class reactivates a hidden buy button.
            buttonBuyRainbow.gameObject.SetActive(false);
        }
    }
}
