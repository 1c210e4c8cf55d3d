// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms (the platform's game services): a local user that
// signs in at once, and reported scores and achievement progress kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}

	public interface IScore
	{
		long value { get; }
		string userID { get; }
	}

	internal class LocalUser : ILocalUser
	{
		public string userName { get { return "Player"; } }
		public string id { get { return "local_user"; } }
		public IUserProfile[] friends { get; private set; } = new IUserProfile[0];
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: " + userName + " signed in");
			callback(true);
		}

		public void LoadFriends(Action<bool> callback)
		{
			Debug.Log("Social: friends loaded (" + friends.Length + ")");
			callback(authenticated);
		}
	}

	internal class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		internal static LocalUser user = new LocalUser();
		internal static List<Score> scores = new List<Score>();

		/// <summary>Stand-in only: the last progress reported for each achievement id.</summary>
		public static Dictionary<string, double> achievementProgress = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievement_id, double progress, Action<bool> callback)
		{
			achievementProgress[achievement_id] = progress;
			Debug.Log("Social: achievement " + achievement_id + " progress " + progress);
			callback(true);
		}

		// A board keeps each user's best score.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Score s = scores.Find(x => x.leaderboardID == board && x.userID == user.id);
			if (s == null) scores.Add(s = new Score { leaderboardID = board, userID = user.id, value = score });
			else s.value = Math.Max(s.value, score);
			Debug.Log("Social: score " + score + " reported to " + board);
			callback(true);
		}

		public static void LoadScores(string leaderboard_id, Action<IScore[]> callback)
		{
			callback(scores.FindAll(x => x.leaderboardID == leaderboard_id).ToArray());
		}

		/// <summary>
		/// This and ShowAchievementsUI only log, while Unity's open the platform's leaderboard or
		/// achievements screen where it has one.
		/// </summary>
		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboard UI");
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements UI");
		}
	}
}
