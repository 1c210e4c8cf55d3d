/// <summary>
/// Every challenge, easiest first; the index is the challenge number. Each new Challenges holds
/// new objects, so a run starts with no progress. Time limits stay under a minute, as PlayState
/// shows the time left as 0:ss.
/// </summary>
public class Challenges {
    public ChallengeBase[] all = new ChallengeBase[] {
        ChallengeBase.Score(10),
        ChallengeBase.ClearLevels(5),
        ChallengeBase.Stars(3).SpecialLevels(2),
        ChallengeBase.Bottles(2).SpecialLevels(2),
        ChallengeBase.DoubleSaves(1).SpecialLevels(2),
        ChallengeBase.Score(15).LimitArrows(20),
        ChallengeBase.Frogs(2).SpecialLevels(2),
        ChallengeBase.ClearLevels(5).LimitTime(50),
        ChallengeBase.Stars(5).AllStars().SpecialLevels(1),
        ChallengeBase.Score(20).Deadly(),
        ChallengeBase.TrippleSaves(1).SpecialLevels(2),
        ChallengeBase.ClearLevels(8).LowHP(),
        ChallengeBase.Bottles(4).Immortal().LimitArrows(12).SpecialLevels(1),
        ChallengeBase.DoubleSaves(3).LimitArrows(20).SpecialLevels(1),
        ChallengeBase.Score(25).LimitTime(55),
        ChallengeBase.Frogs(4).Deadly().SpecialLevels(1),
        ChallengeBase.QuatroSaves(1).SpecialLevels(2),
        ChallengeBase.Stars(10).AllStars().LowHP().SpecialLevels(1),
        ChallengeBase.TrippleSaves(2).Immortal().Deadly().LimitTime(59).SpecialLevels(1),
        ChallengeBase.QuatroSaves(2).LimitArrows(25).SpecialLevels(1)
    };
}
