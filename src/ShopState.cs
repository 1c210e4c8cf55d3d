using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shop frame with the coins panel and three tabs: skins, upgrades and coin packs. The open tab is
/// a state pushed over this one, which passes it only OnMouseDown, so a tab is switched on the press.
/// </summary>
public class ShopState : DNGameState {

    public GameObject allContainer;
    public CoinsPanel coinsPanel;
    public SpriteRenderer tabSkins;
    public SpriteRenderer tabUpgrades;
    public SpriteRenderer tabCoins;

    static ShopState g_instance;

    string openTab;
    bool leaving;

    public static ShopState GetInstance()
    {
        return g_instance;
    }

    /// <summary>
    /// g_instance is set before the first tab is pushed, because the tabs read coinsPanel in their
    /// Init.
    /// </summary>
    public override void Init()
    {
        base.Init();
        g_instance = this;
        coinsPanel.UpdateValue();
        OpenTab(States.SKINS_STATE);
    }

    void OpenTab(string tab)
    {
        openTab = tab;
        tabSkins.color = TabColor(States.SKINS_STATE);
        tabUpgrades.color = TabColor(States.UPGRADES_STATE);
        tabCoins.color = TabColor(States.COINS_SHOP_STATE);
        DNStateManager.GetInstance().PushState(tab);
    }

    Color TabColor(string tab)
    {
        return tab == openTab ? Color.white : new Color(0.6f, 0.6f, 0.6f, 1f);
    }

    public override bool OnMouseDown(Vector2 pos)
    {
        if (leaving)
        {
            return false;
        }

        string tab = null;
        if (HitTab(tabSkins, pos))
        {
            tab = States.SKINS_STATE;
        }
        else if (HitTab(tabUpgrades, pos))
        {
            tab = States.UPGRADES_STATE;
        }
        else if (HitTab(tabCoins, pos))
        {
            tab = States.COINS_SHOP_STATE;
        }

        if (tab == null)
        {
            return false;
        }

        // The open tab is on top, so this pop takes it off before the chosen one is pushed.
        if (tab != openTab)
        {
            DNStateManager.GetInstance().PopState();
            OpenTab(tab);
        }
        return true;
    }

    bool HitTab(SpriteRenderer tab, Vector2 pos)
    {
        return tab.bounds.Contains(new Vector3(pos.x, pos.y, tab.transform.position.z));
    }

    /// <summary>
    /// Called by the open tab as it slides away; this state pops itself once the tab has been
    /// popped.
    /// </summary>
    public void GoMainMenu()
    {
        leaving = true;
        allContainer.transform.DOLocalMoveX(1500, 0.8f);
    }

    public override void OnPopStateOver()
    {
        if (leaving)
        {
            DNStateManager.GetInstance().PopState();
        }
    }
}
