/*
 * Gift reward screen. SetCoinsValue credits the coins at once and sets the label. Init hides the
 * prize, spawns gift coins in the play state on a repeating timer, and fades the prize in after
 * 3.8 s. Back stops the spawner, scrolls the lose screen back and pops after 0.8 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GiftState : DNGameState {

    int freeCoinsValue;
    DNTimer timer;

    public DNButtonUpDownIcon buttonBack;
    public SpriteRenderer coinsSprite;
    public Text coinsText;

    public void SetCoinsValue(int value)
    {
        freeCoinsValue = value;
        GameData.GetInstance().AddCoins(value);
        // The label shows the gift with a plus sign, e.g. "+50" for a value of 50.
        coinsText.text = "+" + freeCoinsValue;
    }

    public override void Init()
    {
        coinsText.color = new Color(coinsText.color.r, coinsText.color.g, coinsText.color.b, 0);
        coinsSprite.color = new Color(1, 1, 1, 0);
        buttonBack.SetHandler(OnBackTouch);
        timer = new DNTimer(SpawnGiftBox, 0.8f, 30);
        AddGameObject(timer);
        AddGameObject(new DNTimer(ShowPrize, 3.8f));
    }

    void SpawnGiftBox()
    {
        // Each tick picks a new interval between 0.03 and 0.18 s, so every spawn after the first
        // comes at a random short gap.
        timer.SetTickTime(Random.Range(0.03f, 0.18f));
        PlayState.GetInstance().SpawnGiftCoin();
    }

    void OnBackTouch()
    {
        Utils.CheckSheduleLocalNotifications();
        // Covers a back touch that comes before Init has created the timer.
        if (timer != null)
        {
            timer.KillObject();
        }
        RunHideGuiTweens();
        LoseState.GetInstance().ScrollBack();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.8f));
    }

    void ShowPrize()
    {
        coinsText.DOFade(1, 0.4f);
        // Text and sprite both fade in and rise 50 units over 0.4 s.
        coinsText.transform.DOLocalMoveY(coinsText.transform.localPosition.y + 50, 0.4f);

        coinsSprite.DOFade(1, 0.4f);
        coinsSprite.transform.DOLocalMoveY(coinsSprite.transform.localPosition.y + 50, 0.4f);
    }
}
