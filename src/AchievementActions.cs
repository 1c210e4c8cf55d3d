/// <summary>
/// Two values naming an achievement action: a new score or a character unlock.
/// </summary>
public enum AchievementActions
{
    GET_NEW_SCORE,
    UNLOCK_CHARACTER
}
