// Stand-in for the local notifications plugin (Assets.SimpleAndroidNotifications.NotificationManager): scheduled
// notifications are logged and kept in memory; nothing is shown. The icon enum is the game's own NotificationIcon.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
	}

	public static class NotificationManager
	{
		/// <summary>Stand-in only: the notifications scheduled and not cancelled.</summary>
		public static List<NotificationParams> scheduled = new List<NotificationParams>();
		internal static int lastId;

		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color small_icon_color, Enum small_icon)
		{
			NotificationParams n = new NotificationParams { Id = ++lastId, Delay = delay, Title = title, Message = message };
			scheduled.Add(n);
			Debug.Log("Notification " + n.Id + " in " + delay + ": " + title + " - " + message);
			return n.Id;
		}

		public static void CancelAll()
		{
			scheduled.Clear();
			Debug.Log("Notifications cancelled");
		}
	}
}
