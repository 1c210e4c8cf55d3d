/*
 * Shows the description popup for one challenge and starts it either directly or after a rewarded
 * video. SetData must run after Init and before any touch, because it stores the index that both
 * start paths pass on. A locked challenge offers only the video button and an unlocked one only
 * the play button. The video button is also hidden whenever rewarded ads can't be shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengeDescriptionState : DNGameState {
    public DNButtonUpDownIcon buttonPlay;
    public DNButtonUpDownIcon buttonClose;
    public DNButtonUpDownText buttonTry;
    public Text header;
    public Text descriptionText;

    int number;
    public override void Init()
    {
        buttonPlay.SetHandler(RunChallenge);
        buttonTry.SetHandler(OnTryTouch);
        buttonClose.SetHandler(OnCloseTouch);
    }

    public void SetData(int number)
    {
        var  isLocked = GameData.GetInstance().IsChallengeLocked(number);
        this.number = number;
        // The index is zero-based, so challenge 0 is shown as "1" after the localized word.
        header.text = DNStringManager.GetInstance().GetString("CHALLENGE") + " " + (number + 1);
        // Headers wider than 500 units are scaled down to fit: a preferredWidth of 625 gives a
        // scale of 500 / 625 = 0.8.
        if (header.preferredWidth > 500)
        {
            header.transform.localScale = Vector3.one * 500 / header.preferredWidth;
        }
        descriptionText.text = new Challenges().all[number].GetDescription();

        if (isLocked)
        {
            buttonPlay.gameObject.SetActive(false);
        }
        else
        {
            buttonTry.gameObject.SetActive(false);
        }

        if (!AdsManger.GetInstance().CanShowRewardedVideoAds())
        {
            buttonTry.gameObject.SetActive(false);
        }
    }

    void OnCloseTouch()
    {
        RunHideGuiTweens();
        // Popping waits 0.7 s so the hide tweens can finish first.
        AddGameObject(new DNTimer(() =>
        { 
            DNStateManager.GetInstance().PopState();
        }, 0.7f));
    }

    public override void OnAndroidBackTouch()
    {
        OnCloseTouch();
    }

    public void RunChallenge()
    {
        DNStateManager.GetInstance().PushState<ChallengeToPlayStateTransitionState>().SetData(number, false);        
    }

    public void OnTryTouch()
    {
        // The challenge starts only through the first callback; no second callback is given.
        AdsManger.GetInstance().ShowRewardedVideo(RunChallengeForAds, null);        
    }

    public void RunChallengeForAds()
    {
        DNStateManager.GetInstance().PushState<ChallengeToPlayStateTransitionState>().SetData(number, true);
    }
}
