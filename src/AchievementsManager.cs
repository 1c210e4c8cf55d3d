/*
 * A lazily created single instance keeps two parallel sets of score achievements, one per
 * platform, and forwards game actions to them. It reports completions and scores through Unity's
 * Social API. Calls on an unsupported platform either do nothing or are skipped by platform
 * checks. Init starts authentication. Friend scores flow through a chain of callbacks: friends are
 * loaded first, then leaderboard scores, and the scores are matched back to friends by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsManager
{
	private static AchievementsManager g_instance = null;

	/// <summary>
	/// Both lists hold the same 5, 10, 15, 25 and 50 thresholds in the same order and differ only
	/// in the achievement ids each platform expects.
	/// </summary>
	List<AchievementBase> allAchievementsIOS;
	List<AchievementBase> allAchievementsAndroid;

	public AchievementsManager()
	{
		allAchievementsIOS = new List<AchievementBase>()
		{
			new AchievementScore("line_reach_5", 5),
			new AchievementScore("line_reach_10", 10),
			new AchievementScore("line_reach_15", 15),
			new AchievementScore("line_reach_25", 25),
			new AchievementScore("line_reach_50", 50),
		};
		allAchievementsAndroid = new List<AchievementBase>()
			{
				new AchievementScore("CgkIoYuusLQVEAIQAw", 5),
				new AchievementScore("CgkIoYuusLQVEAIQBA", 10),
				new AchievementScore("CgkIoYuusLQVEAIQBQ", 15),
				new AchievementScore("CgkIoYuusLQVEAIQBg", 25),
				new AchievementScore("CgkIoYuusLQVEAIQBw", 50)
			};

		scoresByFriend = new Dictionary<string, int>();
	}

	// singleton
	public static AchievementsManager GetInstance()
	{
		// The instance is created on first use; no locking is done, so first use is expected from
		// one thread.
		if (g_instance == null)
		{
			g_instance = new AchievementsManager();
		}

		return g_instance;
	}

	// init play game services
	public void Init()
	{
		try
		{
			// Authentication completes asynchronously, and OnAuthenticate receives the result.
			Social.localUser.Authenticate(OnAuthenticate);
		}
		catch (Exception e)
		{
			Debug.Log("exception during initilialization: " + e.Message);
		}
    }

    void OnAuthenticate(bool success)
	{
		if (success == true)
		{
        }
	}

    void ReportAchievement(string name)
	{
		try
		{
			// Every platform except the Windows player reports, always at 100 percent, because
			// these achievements are all-or-nothing.
			if (Application.platform != RuntimePlatform.WindowsPlayer)
			{
				Social.ReportProgress(name, 100.0f, result => { });
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
    }

    public void ReportScore(int score)
	{
		try
		{
			// Each platform uses its own leaderboard id; on any other platform no score is sent.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Social.ReportScore(score, "line_highscore", success => { });
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				Social.ReportScore(score, "CgkIoYuusLQVEAIQAg", success => { });
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
    }

    // show up leaderboard screen
    public void ShowLeaderboardsUI()
	{
		try
		{
			if (Application.platform != RuntimePlatform.WindowsPlayer)
			{
				Social.ShowLeaderboardUI();
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
	}

    // show up achievements screen
    public void ShowAchievementsUI()
	{
		try
		{
			if (Application.platform != RuntimePlatform.WindowsPlayer)
			{
				Social.ShowAchievementsUI();
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}
    }

    public void ReportAchievementAction(AchievementActions action, int data)
    {
		List<AchievementBase> achievements = new List<AchievementBase>();
        // Any platform other than iPhone or Android returns before touching the lists.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			achievements = allAchievementsIOS;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
			achievements = allAchievementsAndroid;
		}
		else
        {
			return;
        }

        for (int i = 0; i < achievements.Count; ++i)
        {
			AchievementBase ach = achievements[i];

			// An achievement that is already complete is not asked again, so its threshold check
			// runs only until the first success.
			if (!ach.IsCompleted())
			{
				ach.ReportAchievementAction(action, data);
			}

			// The check runs again after the update so that an achievement completed by this call
			// is reported at once. Any already-complete achievement is re-reported on every call.
			// For example, a GET_NEW_SCORE of 12 completes and reports the 5 and 10 entries.
			if (ach.IsCompleted())
				ReportAchievement(ach.GetName());
		}
	}

    Dictionary<string, int> scoresByFriend;

    void UpdateFriendsScores()
    {
		Social.localUser.LoadFriends(OnLoadFriends);
	}

    void OnLoadFriends(bool success)
    {
		try
		{
			if (success == true)
			{
				Social.LoadScores("CgkIoYuusLQVEAIQAg", OnLoadScores);
			}
		}
		catch (Exception)
        {
        }
	}

    void OnLoadScores(IScore[] scores)
    {
		// The map is emptied before parsing, so an exception partway through leaves only the
		// friends matched so far.
		scoresByFriend.Clear();

		try
		{
			for (int i = 0; i < scores.Length; ++i)
			{
				string scores_user_id = scores[i].userID;

				// Each score is compared against every friend id, a cost of scores times friends;
				// scores from users who are not friends are dropped.
				for (int j = 0; j < Social.localUser.friends.Length; ++j)
				{
					if (Social.localUser.friends[j].id == scores_user_id)
					{
						// A later score for the same user name replaces the earlier one.
						scoresByFriend[Social.localUser.friends[j].userName] = (int)scores[i].value;
						break;
					}
				}
			}
		}
		catch (Exception)
        {
        }
    }
}
