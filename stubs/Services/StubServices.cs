// Stand-in helper (no engine counterpart): clears the outside services' stand-ins between runs; called by Engine.Reset.
using Assets.SimpleAndroidNotifications;
using FyberPlugin;
using KHD;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	internal static class StubServices
	{
		internal static void ResetState()
		{
			Social.user = new LocalUser();
			Social.scores.Clear();
			Social.achievementProgress.Clear();
			RemoteSettings.ResetState();
			FlurryAnalytics.g_instance = null;
			NativeShare.g_instance = null;
			NotificationManager.scheduled.Clear();
			NotificationManager.lastId = 0;
			Fyber.started = false;
			FyberCallback.ResetState();
			StoreStandIn.AcceptNextPurchase = false;
		}
	}
}
