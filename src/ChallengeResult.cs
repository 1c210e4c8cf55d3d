/// <summary>
/// Three values for a challenge's outcome: none, complete and failed.
/// </summary>
public enum ChallengeResult
{
    none,
    complete,
    failed
}
