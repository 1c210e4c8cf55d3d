// Stand-in for the Fyber ad SDK (namespace FyberPlugin): once started, every rewarded-video request is answered at
// once with an ad, and an ad plays at once and finishes with status OK, "CLOSE_FINISHED". Nothing is shown.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { REWARDED_VIDEO }

	public enum AdStatus { OK }

	public class Fyber
	{
		internal static bool started;
		string appId;

		public static Fyber With(string app_id)
		{
			return new Fyber { appId = app_id };
		}

		public Fyber WithSecurityToken(string security_token)
		{
			return this;
		}

		public void Start()
		{
			started = true;
			Debug.Log("Fyber: started " + appId);
		}
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<AdResult> AdFinished;

		internal static void OnAdAvailable(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }

		internal static void OnAdNotAvailable(AdFormat format) { if (AdNotAvailable != null) AdNotAvailable(format); }

		internal static void OnAdFinished(AdResult result) { if (AdFinished != null) AdFinished(result); }

		internal static void ResetState()
		{
			AdAvailable = null;
			AdNotAvailable = null;
			AdFinished = null;
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public class Ad
	{
		public AdFormat AdFormat { get; internal set; }

		public void Start()
		{
			Debug.Log("Fyber: video played");
			FyberCallback.OnAdFinished(new AdResult { AdFormat = AdFormat, Status = AdStatus.OK, Message = "CLOSE_FINISHED" });
		}
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		/// <summary>
		/// The flag is ignored here, while in the Fyber SDK it decides whether the user is told
		/// when the video completes.
		/// </summary>
		public RewardedVideoRequester NotifyUserOnCompletion(bool notify_user)
		{
			return this;
		}

		public void Request()
		{
			Debug.Log("Fyber: rewarded video " + (Fyber.started ? "available" : "not available"));
			if (Fyber.started) FyberCallback.OnAdAvailable(new Ad { AdFormat = AdFormat.REWARDED_VIDEO });
			else FyberCallback.OnAdNotAvailable(AdFormat.REWARDED_VIDEO);
		}
	}
}
