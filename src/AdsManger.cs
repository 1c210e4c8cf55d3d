/*
 * Wraps the Fyber plugin to offer rewarded video through a lazily created single instance. Init
 * starts the SDK and subscribes to its callbacks. CacheRewardedVideo requests an ad, and
 * OnAdAvailable later stores it. ShowRewardedVideo plays the stored ad once and keeps the caller's
 * callbacks until OnRewardedVideoAdFinished reports the outcome. Banner and gameplay hooks have
 * empty bodies.
 */
using UnityEngine;
using System;

using FyberPlugin;

public class AdsManger
{
  private const string ANDROID_CHARTBOOST_APP_ID = "YOUR_ANDROID_CHARTBOOST_APP_ID";
  private const string ANDROID_CHARTBOOST_APP_SIGNATURE = "YOUR_ANDROID_CHARTBOOST_APP_SIGNATURE";    
  private const string ANDROID_FYBER_CLIENT_SECURITY_TOKEN = "YOUR_ANDROID_FYBER_SECURITY_TOKEN";
  private const string ANDROID_FYBER_APP_ID = "YOUR_ANDROID_FYBER_APP_ID";
  
  private const string IOS_CHARTBOOST_APP_ID = "YOUR_IOS_CHARTBOOST_APP_ID";
  private const string IOS_CHARTBOOST_APP_SIGNATURE = "YOUR_IOS_CHARTBOOST_APP_SIGNATURE";
  private const string IOS_FYBER_CLIENT_SECURITY_TOKEN = "YOUR_IOS_FYBER_SECURITY_TOKEN";
  private const string IOS_FYBER_APP_ID = "YOUR_IOS_FYBER_APP_ID";

  private static AdsManger g_instance = null;
  
  // fyber
  private Ad rewardedVideoAd;
  /// <summary>
  /// These hold the callbacks for the video now playing; they are cleared after one of them fires,
  /// so each show resolves at most once.
  /// </summary>
  private Action onRewardedVideoSuccess;
  private Action onRewardedVideoFailed;
  
  public static AdsManger GetInstance()
  {
    if (g_instance == null)
    {
      g_instance = new AdsManger();
    }

    return g_instance;
  }

	public void ShowRewardedVideo(Action on_success, Action on_fail)
	{
        // In the Windows editor success is reported at once; execution still continues to the ad
        // check below.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
			if (on_success != null)
				on_success();
        }
		
		// With no cached ad, nothing plays and neither callback is ever invoked.
		if (rewardedVideoAd != null)
		{
            onRewardedVideoSuccess = on_success;
            onRewardedVideoFailed = on_fail;
            rewardedVideoAd.Start();
            // The ad is dropped after Start, so it plays once and CanShowRewardedVideoAds turns
            // false until a new ad arrives.
            rewardedVideoAd = null;
		}
	}
	
	public void CacheRewardedVideo()
	{
		// The request's result arrives later through the AdAvailable or AdNotAvailable events
		// rather than as a return value.
		if (rewardedVideoAd == null)
		{
			RewardedVideoRequester.Create ()
				.NotifyUserOnCompletion (false)
				.Request ();
		}
	}
	
	public bool CanShowRewardedVideoAds()
	{
		return rewardedVideoAd != null;
    }
	
	public void OnEndGameplay()
	{
	}
	
	public void OnShowRewardedVideoAds()
	{
	}
	
	public void HideBanner()
	{
	}
	
	public void ShowBanner()
	{
	}
	
	public void Init()
	{
		bool ios = Application.platform == RuntimePlatform.IPhonePlayer;
		// The platform picks the app id and token, and any platform other than iPhone gets the
		// Android values.
		Fyber.With(ios ? IOS_FYBER_APP_ID : ANDROID_FYBER_APP_ID)
			.WithSecurityToken(ios ? IOS_FYBER_CLIENT_SECURITY_TOKEN : ANDROID_FYBER_CLIENT_SECURITY_TOKEN)
			.Start();
		
		// Init subscribes the handlers itself; calling OnEnable again without OnDisable adds each
		// handler a second time.
		OnEnable();
    }
    
	public void OnEnable()
	{
		FyberCallback.AdFinished += OnRewardedVideoAdFinished;
		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
	}
	
	public void OnDisable()
	{
		FyberCallback.AdFinished -= OnRewardedVideoAdFinished;
		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
	}
    
	private void OnAdAvailable(Ad ad)
	{
		// Offers of other ad formats are ignored.
		if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
		{
        	rewardedVideoAd = ad;
		}
	}
	
	private void OnAdNotAvailable(AdFormat adFormat)
	{
		if (adFormat == AdFormat.REWARDED_VIDEO)
		{
			rewardedVideoAd = null;
		}
	}

	private void OnRewardedVideoAdFinished(AdResult result)
	{
		if (result.AdFormat == AdFormat.REWARDED_VIDEO)
		{
			 // Only an OK status with the CLOSE_FINISHED message counts as success; any other
			 // outcome calls the failure callback. If no success callback is set, the stored
			 // callbacks stay as they are.
			 if (result.Status == AdStatus.OK && result.Message == "CLOSE_FINISHED")
			 {
					if (onRewardedVideoSuccess != null)
					{
						onRewardedVideoSuccess();
						onRewardedVideoSuccess = null;
                        onRewardedVideoFailed = null;
                    }
			 }
			 else if (onRewardedVideoFailed != null)
			 {
                onRewardedVideoFailed();
                onRewardedVideoSuccess = null;
                onRewardedVideoFailed = null;
             }
       }
		
	}

    public void RemoveAds()
    {
        HideBanner();
    }
}
