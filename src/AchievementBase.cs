/*
 * Base for achievements: holds a name and a one-way completed flag that subclasses set from
 * reported game actions.
 */
using UnityEngine;

public abstract class AchievementBase
{
	protected string name;

	bool completed = false;

	protected AchievementBase()
	{

	}

	public string GetName()
	{
		return name;
	}

	public void Complete()
	{
		completed = true;
	}

	public bool IsCompleted()
	{
		return completed;
	}

    public virtual void ReportAchievementAction(AchievementActions action_name, int data = 0) { }
}
