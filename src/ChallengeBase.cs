/*
 * Tracks one run's progress toward a single goal and decides when the run fails. A factory fixes
 * the goal action, an optional data filter, the target and the level predicate. The chained
 * setters only record conditions; OnRun then hands the enabled ones to PlayState, and
 * GetDescription lists them for display. During play each reported action goes through
 * ReportAction, which returns failed, complete or none. Complete, Fail and Unfail only set flags,
 * so the caller decides what a result means.
 */
using UnityEngine;

/// <summary>
/// One challenge: a goal counted from the reported actions, and conditions that OnRun applies to
/// PlayState. The goals are made by the static methods, the conditions are added by the chained
/// ones, e.g. ChallengeBase.Stars(5).AllStars().SpecialLevels(1).
/// </summary>
public class ChallengeBase {
    ChallengeIconID iconID;
    string goalText;
    ChallengeAction goalAction;
    // 0 counts every report of goalAction; otherwise only the reports with that data.
    int goalData;
    // The score adds the report's data instead of one.
    bool sumData;
    int target;
    int progress;
    /// <summary>
    /// Picks the levels that hold the goal's objects and is handed to NeedSpecialLevels. Score and
    /// ClearLevels pass null here.
    /// </summary>
    PlayState.LevelCondition goalLevels;

    /// <summary>
    /// Zero or false leaves a condition off; OnRun and GetDescription skip it.
    /// </summary>
    int arrowsLimit;
    int timeLimit;
    bool deadlyArrows;
    bool allStars;
    bool immortal;
    bool lowHP;
    int specialLevelsFrequency;

    int number;
    bool completed;
    bool failed;

    ChallengeBase(ChallengeIconID icon_id, string goal_text, ChallengeAction goal_action, int goal_data, int target, PlayState.LevelCondition goal_levels)
    {
        iconID = icon_id;
        goalText = goal_text;
        goalAction = goal_action;
        goalData = goal_data;
        this.target = target;
        goalLevels = goal_levels;
    }

    public static ChallengeBase Score(int points)
    {
        // With sumData each save report adds its data, so reports with data 1 and then 2 bring
        // Score(10) to 3/10.
        var c = new ChallengeBase(ChallengeIconID.score, Strings.CHALLENGE_SCORE, ChallengeAction.saveHangman, 0, points, null);
        c.sumData = true;
        return c;
    }

    public static ChallengeBase ClearLevels(int count)
    {
        return new ChallengeBase(ChallengeIconID.levels, Strings.CHALLENGE_LEVELS, ChallengeAction.clearLevel, 0, count, null);
    }

    public static ChallengeBase Stars(int count)
    {
        return new ChallengeBase(ChallengeIconID.stars, Strings.CHALLENGE_STARS, ChallengeAction.collectStar, 0, count, lvl => lvl.hasStars);
    }

    public static ChallengeBase Bottles(int count)
    {
        return new ChallengeBase(ChallengeIconID.bottles, Strings.CHALLENGE_BOTTLE, ChallengeAction.destructBottle, 0, count, lvl => lvl.hasBottles);
    }

    public static ChallengeBase Frogs(int count)
    {
        return new ChallengeBase(ChallengeIconID.frogs, Strings.CHALLENGE_FROGS, ChallengeAction.scareFrog, 0, count, lvl => lvl.hasFrogs);
    }

    /// <summary>
    /// One arrow cutting a second rope reports a save with data 2 (a third: 3, a fourth: 4).
    /// </summary>
    public static ChallengeBase DoubleSaves(int count)
    {
        // A save reported with data 3 does not count here, because the data must equal 2 exactly.
        return new ChallengeBase(ChallengeIconID.doubleSaves, Strings.CHALLENGE_DOUBLE_SAVES, ChallengeAction.saveHangman, 2, count, lvl => lvl.doubleSaves);
    }

    public static ChallengeBase TrippleSaves(int count)
    {
        return new ChallengeBase(ChallengeIconID.trippleSaves, Strings.CHALLENGE_TRIPPLE_SAVES, ChallengeAction.saveHangman, 3, count, lvl => lvl.trippleSaves);
    }

    public static ChallengeBase QuatroSaves(int count)
    {
        return new ChallengeBase(ChallengeIconID.quatroSaves, Strings.CHALLENGE_QUATRO_SAVES, ChallengeAction.saveHangman, 4, count, lvl => lvl.quatroSaves);
    }

    public ChallengeBase LimitArrows(int count)
    {
        arrowsLimit = count;
        return this;
    }

    public ChallengeBase LimitTime(int seconds)
    {
        timeLimit = seconds;
        return this;
    }

    public ChallengeBase Deadly()
    {
        deadlyArrows = true;
        return this;
    }

    public ChallengeBase AllStars()
    {
        allStars = true;
        return this;
    }

    public ChallengeBase Immortal()
    {
        immortal = true;
        return this;
    }

    public ChallengeBase LowHP()
    {
        lowHP = true;
        return this;
    }

    /// <summary>
    /// Every frequency-th level is one with the goal's objects (1: every level).
    /// </summary>
    public ChallengeBase SpecialLevels(int frequency)
    {
        specialLevelsFrequency = frequency;
        return this;
    }

    public void SetNumber(int number)
    {
        this.number = number;
    }

    public int GetNumber()
    {
        return number;
    }

    public ChallengeIconID GetIconID()
    {
        return iconID;
    }

    /// <summary>
    /// The goal line, then a line for each shown condition, with % replaced by its value.
    /// </summary>
    public string GetDescription()
    {
        // allStars gets a line here although OnRun does not pass it on, while
        // specialLevelsFrequency never gets a line.
        string desc = GetText(goalText, target);
        if (arrowsLimit > 0)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_LIMITED_ARROWS, arrowsLimit);
        if (timeLimit > 0)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_LIMITED_TIME, timeLimit);
        if (deadlyArrows)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_NO_INJURE, 0);
        if (allStars)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_ALL_STARS, 0);
        if (immortal)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_IMMORTAL, 0);
        if (lowHP)
            desc += "\n" + GetText(Strings.CHALLENGE_CONDITION_FAST_DIE, 0);
        return desc;
    }

    string GetText(string id, int value)
    {
        return DNStringManager.GetInstance().GetString(id).Replace("%", value.ToString());
    }

    public void OnRun()
    {
        var ps = PlayState.GetInstance();
        if (arrowsLimit > 0)
            ps.LimitArrows(arrowsLimit);
        if (timeLimit > 0)
            ps.LimitTime(timeLimit);
        if (deadlyArrows)
            ps.PoisonedArrows();
        if (immortal)
            ps.ImmortalHangmans();
        if (lowHP)
            ps.FastDie();
        if (specialLevelsFrequency > 0)
            ps.NeedSpecialLevels(specialLevelsFrequency, goalLevels);
    }

    public ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        // These two fail every challenge, not only those with an arrow or time limit.
        if (action == ChallengeAction.outOfArrows || action == ChallengeAction.timeIsOver)
            return ChallengeResult.failed;

        if (action == ChallengeAction.injureHangman && deadlyArrows)
            return ChallengeResult.failed;

        // The failure checks run before the goal check, so an action that fails the run never adds
        // progress.
        if (action == ChallengeAction.winLevelStartNext && allStars && !PlayState.GetInstance().IsAllStarsCollected())
            return ChallengeResult.failed;

        // For DoubleSaves(3), reports with data 2, 1, 2, 2 give progress 1, 1, 2, 3, and the last
        // report returns complete.
        if (action == goalAction && (goalData == 0 || data == goalData))
        {
            progress += sumData ? data : 1;
            // Progress keeps growing past the target, so every later matching report also returns
            // complete.
            if (progress >= target)
                return ChallengeResult.complete;
        }

        return ChallengeResult.none;
    }

    /// <summary>
    /// "n/target"; n stops at the target.
    /// </summary>
    public string GetProgressString()
    {
        // For example, progress 12 with target 10 shows "10/10".
        return Mathf.Min(progress, target) + "/" + target;
    }

    public void Complete()
    {
        completed = true;
    }

    public bool IsCompleted()
    {
        return completed;
    }

    public void Fail()
    {
        failed = true;
    }

    public bool IsFailed()
    {
        return failed;
    }

    /// <summary>
    /// After a continue for a video the challenge goes on with its progress.
    /// </summary>
    public void Unfail()
    {
        // Progress is not reset, so the counted actions still count toward the target.
        failed = false;
    }
}
