/*
 * Second-chance popup with a 7-second countdown. Watching a rewarded video leads to the continue
 * callback. The close button, back key, countdown end or the video's second callback lead to the
 * lose callback. The hidding flag lets only the first of these act, and each one runs the hide
 * tweens, waits 0.7 s, pops this state and then calls its callback. SetCallBack must therefore run
 * before any of them fire.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ContinueForAdsState : DNGameState {
    public DNButtonUpDownIcon buttonVideo;
    public DNButtonUpDownIcon buttonClose;
    public Text timerLabel;

    Action adsCallback;
    Action loseCallback;
    /// <summary>
    /// Seconds left, so the label starts as "7".
    /// </summary>
    float timerValue = 7;
    bool hidding;


    public override void Init()
    {
        buttonVideo.SetHandler(OnAdsTouch);
        buttonClose.SetHandler(OnCloseTouch);
        timerLabel.text = timerValue.ToString();
    }

    public void SetCallBack(Action func_ads, Action func_lose)
    {
        adsCallback = func_ads;
        loseCallback = func_lose;
    }

    public override void UpdateLogic(float dt)
    {
        base.UpdateLogic(dt);
        if (timerLabel)
        { 
            if (!hidding)
            {
                timerValue -= dt;
                // The cast truncates, so 6.4 s left shows "6" and the label reads "0" during the
                // last second.
                timerLabel.text = ((int)timerValue).ToString();
                if (timerValue <= 0)
                {
                    timerValue = 0;
                    // OnCloseTouch sets hidding, which stops the countdown from closing the popup
                    // again on later frames.
                    OnCloseTouch();
                }
            }
        }
    }

    void OnAdsTouch()
    {
		AdsManger.GetInstance().ShowRewardedVideo(OnShowRewardedVideo, OnCloseTouch);
    }

	void OnShowRewardedVideo()
	{
		// The popup closes once, whichever of the reward, close, back or the countdown comes first.
		if (hidding)
		{
			return;
		}
		hidding = true;
		RunHideGuiTweens();
		AddGameObject(new DNTimer(() =>
		{
			DNStateManager.GetInstance().PopState();
            adsCallback();
		}, 0.7f));
	}

    void OnCloseTouch()
    {
        if (hidding)
        {
            return;
        }
        hidding = true;
        RunHideGuiTweens();
        AddGameObject(new DNTimer(() =>
        { 
            DNStateManager.GetInstance().PopState();
            loseCallback();
        }, 0.7f));
    }

    public override void OnAndroidBackTouch()
    {
        OnCloseTouch();
    }
}
