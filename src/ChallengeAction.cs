/// <summary>
/// What PlayState and the level objects report to the running challenge.
/// </summary>
public enum ChallengeAction
{
    saveHangman,
    clearLevel,
    winLevelStartNext,
    collectStar,
    destructBottle,
    scareFrog,
    injureHangman,
    outOfArrows,
    timeIsOver
}
