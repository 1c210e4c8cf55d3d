/*
 * Holds the player's persistent progress (coins, high score, upgrades, skins, challenges, gift and
 * rate-prompt timers) in one GameInfo record behind a lazily created singleton. Load reads that
 * record from a binary file under the persistent data path, with a binder limiting the types it
 * will rebuild, and Save writes it back. Load must run before Save, because fileName is set only
 * in Load. Between the two, gameplay and shop calls change the record in memory only, except
 * OnRateClick and RemoveAds, which save at once. Load also subscribes to remote settings, whose
 * update fills difficulty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// BinaryFormatter serializes the record as a whole; the constructor's values are what a new
    /// player, or ResetAllData, starts with.
    /// </summary>
    [Serializable]
    private class GameInfo
    {
        public bool haveAds;

        //upgrading variables
        public int upgradeArmor;
        public int upgradeHealth;
        public int upgradeAim;
        public int upgradeRainbow;

        public int highScore;
        public int coins;
        public bool soundOn;
        public bool needShowTutorial;
        public bool needShowRate;

        public int gameplaysBeforeShowRate;
        public int giftsTaken;
        public DateTime nextGiftTime;
        public int gamesPlayed;

        public int gameplaysBeforeGift;
        public DateTime lastShowGiftTime;

        public int currentSkin;
        public List<int> unlockedSkinsIDs;
        public List<int> challengesCompleted;

        public GameInfo()
        {
            haveAds = true;
            soundOn = true;
            needShowTutorial = true;
            needShowRate = true;
            gameplaysBeforeShowRate = 20;
            // The first gift becomes available 0.2 minutes, that is 12 seconds, after the record
            // is created.
            nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(0.2));
            lastShowGiftTime = DateTime.Now;
            // Skin 0 starts unlocked.
            unlockedSkinsIDs = new List<int>(new int[]{ 0 });
            challengesCompleted = new List<int>();
        }
    }

    /// <summary>
    /// Resolves only GameInfo, List&lt;int&gt;, int[] and DateTime. Any other type name in the file
    /// throws, and Load catches and logs that, leaving data as it was.
    /// </summary>
    private sealed class GameInfoBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(GameInfo).FullName) return typeof(GameInfo);
            if (Type.GetType(typeName) == typeof(List<int>)) return typeof(List<int>);
            if (typeName == typeof(int[]).FullName) return typeof(int[]);
            if (typeName == typeof(DateTime).FullName) return typeof(DateTime);
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    private bool logoShowed;

    private static GameData g_instance;
    private string fileName;
    /// <summary>
    /// Starts as a fresh GameInfo, so every getter works even when no save file exists or loading
    /// fails.
    /// </summary>
    private GameInfo data = new GameInfo();
    private bool challengePlayed = false;
    private int lastTryRoundsResult = -1;

    /// <summary>
    /// One price ladder shared by all four upgrades and indexed by current level: level 0 costs
    /// 200, level 3 costs 1500, and level 4 has no next price.
    /// </summary>
    private int[] upgradePrices = new int[]{ 200, 500, 900, 1500 };
    private int difficulty = 0;

    public bool ChallengePlayed()
    {
        return challengePlayed;
    }

    public void OnPlayChallenge()
    {
        challengePlayed = true;
    }

    public static GameData GetInstance() {
        // Created on the first call and reused afterwards.
        if (g_instance == null) {
            g_instance = new GameData();
        }
        return g_instance;
    }

    public bool IsLogoShowed()
    {
        return logoShowed;
    }

    public void LogoShowed()
    {
        logoShowed = true;
    }

    public int GetBestScore()
    {
        return data.highScore;
    }

    public void AddCoins(int amount)
    {
        data.coins += amount;
        // Negative amounts are allowed, and the balance is floored at zero: AddCoins(-50) with 30
        // coins leaves 0.
        if (data.coins < 0) data.coins = 0;
    }

    public void Load()
    {
        try
        {
            fileName = Application.persistentDataPath + "/gibbets15.secret";
            if (File.Exists(fileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new GameInfoBinder();
                FileStream file = File.Open(fileName, FileMode.Open);
                try
                {
                    // If deserialization throws, the error is logged and data keeps its previous
                    // value; the stream is still closed below.
                    data = (GameInfo)bf.Deserialize(file); //deserialize game data
                }
                catch (Exception)
                {
                    Debug.LogError("data doesn't exist, load first");
                }
                file.Close();
            }
            else
            {
                Debug.Log("gamedata file doesn't exist");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Load error: " + e.Message);
        }

        // Runs whether or not the file was read.
        LoadRemoteSettings();
    }

    public void Save()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create overwrites any earlier save.
            using (FileStream file = File.Create(fileName)) //create file
            {
                bf.Serialize(file, data); //write save data to file
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Save Error: " + e.Message);
        }
    }

    //return true if new highscore was set
    public bool OnEndGame(int score, int rounds)
    {
        lastTryRoundsResult = rounds;

        StatisticsManager.GetInstance().Report("event_end_game", score);

        // A record needs a nonzero previous best, so the first scoring game never reports one.
        // With highScore 0 and score 50 this is false, though 50 is still stored below.
        bool isNewRecord = (score > data.highScore) && (data.highScore != 0);
        // Counts down toward the rate prompt checked in NeedShowRate.
        data.gameplaysBeforeShowRate--;
        data.gamesPlayed++;

        data.highScore = Math.Max(score, data.highScore);

        AchievementsManager.GetInstance().ReportScore(score);
        AchievementsManager.GetInstance().ReportAchievementAction(AchievementActions.GET_NEW_SCORE, score);

        return isNewRecord;
    }

    public void OnEndChallengeGame()
    {
        data.gameplaysBeforeShowRate--;
    }

    public int GetCoins()
    {
        return data.coins;
    }

    public void SetSound(bool sound_on)
    {
        data.soundOn = sound_on;
    }

    public bool IsSoundOn()
    {
        return data.soundOn;
    }

    public void SetCurrentSkin(int skin_id)
    {
        data.currentSkin = skin_id;
    }

    public void BuySkin(int skin_id)
    {
        // Every skin costs a flat 200 coins.
        data.coins -= 200;
        data.unlockedSkinsIDs.Add(skin_id);
        StatisticsManager.GetInstance().Report("event_unlock_skin");
    }

    public bool NeedShowGift()
    {
        // While gameplaysBeforeGift is positive, no gift is offered within five minutes of the
        // last offer. Otherwise a gift is due once nextGiftTime has passed and more than one game
        // has been played.
        if (data.gameplaysBeforeGift > 0)
        {
            if (DateTime.Now.Subtract(data.lastShowGiftTime).TotalMinutes < 5)
                return false;
        }
        return ((data.nextGiftTime - DateTime.Now).TotalSeconds <= 0) && (data.gamesPlayed > 1);
    }

    public bool NeedShowRate()
    {
        // gameplaysBeforeShowRate starts at 20, loses one per finished game or challenge, and
        // resets to 15 after each prompt; a rate click turns the prompt off for good.
        return (data.gameplaysBeforeShowRate <= 0) && data.needShowRate;
    }

    public void OnShowRate()
    {
        data.gameplaysBeforeShowRate = 15;
    }

    public void OnRateClick()
    {
        data.gameplaysBeforeShowRate = 30;
        data.needShowRate = false;
        Save();
    }

    public int GetGiftsTaken()
    {
        return data.giftsTaken;
    }

    public int GetGiftValue()
    {
        // The first gift is 200 coins. Later gifts use Random.Range(0, 2), which returns 0 or 1,
        // giving 80 + 0.1 * 0 * 200 = 80 or 80 + 0.1 * 1 * 200 = 100.
        if (data.giftsTaken == 0)
            return 200;
        else
            return (int)(80 + 0.1f * UnityEngine.Random.Range(0, 2) * 200);
    }

    public void OnGiveGift()
    {
        data.giftsTaken++;
        // The cooldown grows with gifts taken: 5 minutes after the first, 30 after the second, and
        // 6 hours after each later one.
        if (data.giftsTaken == 1)
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(5));
        else if (data.giftsTaken == 2)
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(30));
        else
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromHours(6));
    }

    public bool NeedShowTutorial()
    {
        return data.needShowTutorial;
    }

    public void SetNeedShowTutorial()
    {
        data.needShowTutorial = true;
    }

    public void OnTutorialShowed()
    {
        data.needShowTutorial = false;
    }

    public void OnShowGift()
    {
        data.gameplaysBeforeGift = 2;
        data.lastShowGiftTime = DateTime.Now; 
    }

    public TimeSpan GetGiftTime() {
        TimeSpan ts = (data.nextGiftTime - DateTime.Now);
        // Clamped so the countdown never shows a negative time.
        if (ts.TotalSeconds <= 0) return TimeSpan.Zero;
        return ts;
    }

    public bool IsSkinUnlocked(int id)
    {
        return data.unlockedSkinsIDs.Contains(id);
    }

    public int TotalSkinsCount()
    {
        // Skin ids run from 0 to 20.
        return 21;
    }

    public void UnlockNewSkin(int skin_id)
    {
        data.unlockedSkinsIDs.Add(skin_id);
    }

    public int GetCurrentSkinID()
    {
        return data.currentSkin;
    }

    public bool IsCurrentSkinInFirstHalf()
    {
        // Integer division gives 21 / 2 = 10, so skins 0 to 9 count as the first half.
        return data.currentSkin < TotalSkinsCount() / 2;
    }

    public int GetRandomSkinID()
    {
        // Collects the ids not yet unlocked and picks one through Utils.AnyOf, or returns -1 when
        // all 21 are unlocked; HasLockedSkins relies on that -1.
        List<int> availableSkins = new List<int>();
        for (int i = 0, n = TotalSkinsCount(); i < n; i++)
        {
            if (!IsSkinUnlocked(i))
                availableSkins.Add(i);
        }

        if (availableSkins.Count > 0)
            return Utils.AnyOf(availableSkins);
        else
            return -1;
    }

    public bool HasLockedSkins()
    {
        return GetRandomSkinID() != -1;
    }

    public int GetChallengesCompleted()
    {
        return data.challengesCompleted.Count;
    }

    public void CompleteChallenge(int challenge_id)
    {
        StatisticsManager.GetInstance().Report("event_run_challenge", challenge_id);
        // The statistic is reported on every call, but each id is stored once, so
        // GetChallengesCompleted counts distinct challenges.
        if (!data.challengesCompleted.Contains(challenge_id))
        {
            data.challengesCompleted.Add(challenge_id);
        }
    }

    public bool IsChallengeCompleted(int challenge_id)
    {
        return data.challengesCompleted.Contains(challenge_id);
    }


    private void LoadRemoteSettings()
    {
        // Only subscribes; difficulty stays 0 until RemoteSettings raises Updated.
        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    private void RemoteSettingsUpdated()
    {
        // Falls back to 0 when the key is absent.
        difficulty = RemoteSettings.GetInt("difficulty", 0);
    }

    public bool IsChallengeLocked(int num)
    {
        // A challenge is locked while any lower-numbered one is incomplete. For num 3, challenges
        // 0, 1 and 2 must all be completed; challenge 0 is never locked.
        if (num == 0) return false;

        for (int i = 0; i < num; ++i)
        {
            if (!IsChallengeCompleted(i))
                return true;
        }
        return false;
    }

    public int GetNextArmorUpgradePrice() {
        // At level 4 the ladder is used up, and -1 marks the upgrade as maxed.
        if (data.upgradeArmor >= upgradePrices.Length) return -1;
        return upgradePrices[data.upgradeArmor];
    }

    public void BuyArmorUpgrade() {
        // The price is read before the level rises, so buying at level 1 costs 500 and leaves
        // level 2.
        data.coins -= GetNextArmorUpgradePrice();
        data.upgradeArmor++;

        StatisticsManager.GetInstance().Report("event_buy_armor_upgrade", data.upgradeArmor);
    }

    public int GetArmorUpgradeLevel() {
        return data.upgradeArmor;
    }

    public float GetArmorCoeff() {
        // One multiplier per level from 0 to 4. HangmanController scales arrow damage by it, so
        // level 4 takes 76% of base damage.
        float[] vals = new float[]{ 1f, 0.94f, 0.88f, 0.82f, 0.76f };

        return vals[data.upgradeArmor];
    }

    public int GetNextAimUpgradePrice() {
        if (data.upgradeAim >= upgradePrices.Length) return -1;
        return upgradePrices[data.upgradeAim];
    }

    public void BuyAimUpgrade() {
        data.coins -= GetNextAimUpgradePrice();
        data.upgradeAim++;

        StatisticsManager.GetInstance().Report("event_buy_aim_upgrade", data.upgradeAim);
    }

    public int GetAimUpgradeLevel() {
        return data.upgradeAim;
    }

    public int GetNextHealthUpgradePrice() {
        if (data.upgradeHealth >= upgradePrices.Length) return -1;
        return upgradePrices[data.upgradeHealth];
    }

    public void BuyHealthUpgrade() {
        data.coins -= GetNextHealthUpgradePrice();
        data.upgradeHealth++;

        StatisticsManager.GetInstance().Report("event_buy_health_upgrade", data.upgradeHealth);
    }

    public int GetHealthUpgradeLevel() {
        return data.upgradeHealth;
    }

    public float GetHealthCoeff() {
        // One multiplier per level from 0 to 4. HangmanController divides its health drain by it,
        // so at level 4 health drains at 1/1.2 of the base rate.
        float[] vals = new float[]{ 1f, 1.05f, 1.1f, 1.15f, 1.2f };

        return vals[data.upgradeHealth];
    }

    public int GetNextRainbowUpgradePrice() {
        if (data.upgradeRainbow >= upgradePrices.Length) return -1;
        return upgradePrices[data.upgradeRainbow];
    }

    public void BuyRainbowUpgrade() {
        data.coins -= GetNextRainbowUpgradePrice();
        data.upgradeRainbow++;

        StatisticsManager.GetInstance().Report("event_buy_star_upgrade", data.upgradeRainbow);

    }

    public int GetRainbowUpgradeLevel() {
        return data.upgradeRainbow;
    }

    public float GetRainbowUpgradeCoeff() {
        float[] vals = new float[]{ 1f, 1.1f, 1.2f, 1.3f, 1.4f };
        // Here the level is clamped into 0 to 4 before indexing.
        return vals[Mathf.Clamp(data.upgradeRainbow, 0, vals.Length - 1)];
    }

    public void ResetAllData() {
        // Replaces the record with defaults in memory only; the file changes on the next Save.
        data = new GameInfo();
    }

    private bool CanAfford(int price)
    {
        // A maxed upgrade's price of -1 is never affordable.
        return price >= 0 && data.coins >= price;
    }

    public bool HasUpgradeToUnlock()
    {
        return CanAfford(GetNextArmorUpgradePrice())
               || CanAfford(GetNextAimUpgradePrice())
               || CanAfford(GetNextHealthUpgradePrice())
               || CanAfford(GetNextRainbowUpgradePrice());
    }

    public void RemoveAds() {
        // Clears the flag, tells the ads manager and saves at once so the purchase persists.
        data.haveAds = false;
        AdsManger.GetInstance().RemoveAds();
        Save();
    }
}
