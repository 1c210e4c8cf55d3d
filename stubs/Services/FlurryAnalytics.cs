// Stand-in for the Flurry analytics plugin (KHD.FlurryAnalytics): sessions and events are logged and kept in memory.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics
	{
		internal static FlurryAnalytics g_instance;

		/// <summary>Stand-in only: the events logged, as "name" or "name {key=value, ...}".</summary>
		public List<string> events = new List<string>();

		public static FlurryAnalytics Instance
		{
			get
			{
				if (g_instance == null) g_instance = new FlurryAnalytics();
				return g_instance;
			}
		}

		public void StartSession(string ios_api_key, string android_api_key, bool send_errors_to_flurry)
		{
			Debug.Log("Flurry: session started (" + android_api_key + ")");
		}

		public void LogEvent(string event_name)
		{
			events.Add(event_name);
			Debug.Log("Flurry: " + event_name);
		}

		public void LogEventWithParameters(string event_name, Dictionary<string, string> parameters)
		{
			LogEvent(event_name + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
