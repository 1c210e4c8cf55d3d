/*
 * Completes once an UNLOCK_CHARACTER action reports a count at or above the stored count, such as
 * 3 against a target of 3.
 */
using UnityEngine;

public class AchievementUnlockCharacter : AchievementBase
{
	private int count;

	public AchievementUnlockCharacter(string name, int count)
	{
		this.count = count;
		this.name = name;
	}

    public override void ReportAchievementAction(AchievementActions action_name, int data = 0)
    {
		if (AchievementActions.UNLOCK_CHARACTER == action_name && data >= count)
        {
			Complete();
        }
    }
}
