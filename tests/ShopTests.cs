using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void ShopSellsSkinsUpgradesAndCoinPacks()
    {
        Run("wait 3");
        Data.AddCoins(250);
        string screen = Run("tap -300 -650", "wait 1", "show");
        Assert.Contains("states: PlayState MainMenuState ShopState SkinsState", screen);
        Assert.Contains("text price @0,250 \"200\"", screen);
        Text panel = ShopState.GetInstance().coinsPanel.text;
        Assert.Equal("250", panel.text);

        // A locked skin is bought for 200 and worn; its price goes; the unlocked first skin is worn again for free.
        screen = Run("tap 0 330", "show");
        Assert.True(Data.IsSkinUnlocked(1));
        Assert.Equal(1, Data.GetCurrentSkinID());
        Assert.Equal(50, Data.GetCoins());
        Assert.Equal("50", panel.text);
        Assert.DoesNotContain("text price @0,250", screen);
        Run("tap -280 330");
        Assert.Equal(0, Data.GetCurrentSkinID());
        Assert.Equal(50, Data.GetCoins());

        // Too few coins: the panel shakes and nothing is bought.
        Vector3 rest = panel.transform.position;
        Run("tap 280 330", "wait 0.1");
        Assert.NotEqual(rest, panel.transform.position);
        Assert.False(Data.IsSkinUnlocked(2));
        Assert.Equal(50, Data.GetCoins());
        Run("wait 0.5");
        Assert.Equal(rest, panel.transform.position);

        // Upgrades: each track is bought to its cap of 4 (200+500+900+1500 each), then its buy button goes.
        Data.AddCoins(4 * 3100);
        screen = Run("tap 0 650", "wait 1", "show");
        Assert.Contains("states: PlayState MainMenuState ShopState UpgradesState", screen);
        Assert.Contains("button buttonBuyArmor @300,400", screen);
        Assert.Contains("button buttonBuyRainbow @300,-290", screen);
        for (int i = 0; i < 4; i++)
            Run("tap 300 400", "tap 300 170", "tap 300 -60", "tap 300 -290");
        screen = Run("show");
        Assert.Equal(new[] { 4, 4, 4, 4 }, new[] { Data.GetArmorUpgradeLevel(), Data.GetAimUpgradeLevel(), Data.GetHealthUpgradeLevel(), Data.GetRainbowUpgradeLevel() });
        Assert.Equal(50, Data.GetCoins());
        Assert.Equal("50", panel.text);
        Assert.DoesNotContain("button buttonBuy", screen);

        // Coin packs show the store's prices; the store refuses an unpaid purchase; an accepted one credits its pack.
        screen = Run("tap 320 650", "wait 1", "show");
        Assert.Contains("states: PlayState MainMenuState ShopState CoinsShopState", screen);
        Assert.Contains("text price1 @-200,140 \"$0.99\"", screen);
        Assert.Contains("text price4 @200,-280 \"$3.99\"", screen);
        Run("tap -200 260", "wait 0.5");
        Assert.Equal(50, Data.GetCoins());
        StoreStandIn.AcceptNextPurchase = true;
        Run("tap 200 260", "wait 0.5");
        Assert.Equal(2450, Data.GetCoins());
        Assert.Equal("2450", panel.text);
    }
}
