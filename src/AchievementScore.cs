/*
 * Completes once a GET_NEW_SCORE action reports data at or above the threshold, so a threshold of
 * 10 completes on 10.
 */
using UnityEngine;

class AchievementScore : AchievementBase
{
	private int score;

	public AchievementScore(string name, int score)
	{
		this.score = score;
		this.name = name;
	}

    public override void ReportAchievementAction(AchievementActions action_name, int data = 0)
    {
		if (AchievementActions.GET_NEW_SCORE == action_name && data >= score)
        {
			Complete();
        }
    }
}
