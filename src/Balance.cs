using UnityEngine;

/// <summary>
/// Picks the level for a round: a random level of the round's tier, the tiers rising from
/// super_easy (0) to hard (3) as the rounds go on.
/// </summary>
public static class Balance {

    /// <summary>
    /// The first round of each tier: rounds 1 to 3 are super easy, 4 to 8 easy, 9 to 15 medium and
    /// from 16 on hard.
    /// </summary>
    static int[] tierStartRounds;

    public static void Init() {
        tierStartRounds = new int[] { 0, 4, 9, 16 };
    }

    static int GetTierByRound(int round) {
        int tier = 0;
        for (int i = 0; i < tierStartRounds.Length; ++i) {
            if (round >= tierStartRounds[i]) {
                tier = i;
            }
        }
        return tier;
    }

    public static Level GetLevelObjectByRound(int round) {
        Level[] levels = Levels.GetInstance().GetLevelsByTier(GetTierByRound(round));
        return levels[Random.Range(0, levels.Length)];
    }
}
