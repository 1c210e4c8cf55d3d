/// <summary>
/// The goal icons of PlayState.GetChallengeIconSprite.
/// </summary>
public enum ChallengeIconID
{
    stars,
    score,
    levels,
    birds,
    bottles,
    doubleSaves,
    trippleSaves,
    quatroSaves,
    ducks,
    frogs
}
