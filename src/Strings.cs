/*
 * Holds the game's UI text as two lookup tables, English and Russian, keyed by the string
 * constants declared here, plus a debug helper that logs every distinct character the texts use. A
 * text is found by indexing the chosen table with a constant. The static constructor fills both
 * tables once, before either is first read, and leaves them as plain public dictionaries
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Has no access modifier, so it is internal to its assembly.
/// </summary>
class Strings {

	/// <summary>
	/// English texts by key; it is public and not readonly, so any code can replace the table or
	/// change its entries after the static constructor fills it.
	/// </summary>
	public static Dictionary<string, string> eng;
    /// <summary>
    /// Russian texts, holding the same key set as the English table.
    /// </summary>
    public static Dictionary<string, string> rus;

    /// <summary>
    /// Each constant's value serves as a dictionary key, and most values equal the constant's own
    /// name.
    /// </summary>
    public const string UPGRADE_ARROW_RESISTANCE = "UPGRADE_ARROW_RESISTANCE";
    public const string UPGRADE_HEALTH = "UPGRADE_HEALTH";
    public const string UPGRADE_STARS = "UPGRADE_STARS";
    public const string UPGRADE_AIM = "UPGRADE_AIM";
    
    public const string UPGRADES = "UPGRADES";
    public const string STARS = "STARS";
    public const string SKINS = "SKINS";
    public const string TRY = "TRY";
    public const string CHALLENGES = "CHALLENGES";
    public const string CHALLENGE = "CHALLENGE";
    public const string RULES = "RULES";
    public const string SHOOT_THE_ROPE_NOT_ME = "SHOOT_THE_ROPE_NOT_ME";
    public const string SHOP = "SHOP";
    public const string BEST_SCORE = "BEST_SCORE";
    public const string NEW_BEST_SCORE = "NEW_BEST_SCORE";
    public const string TUTORIAL = "TUTORIAL";
    public const string TAP_TO_PLAY = "TAP_TO_PLAY";
    public const string SETTINGS = "SETTINGS";
    public const string NEW_SKIN_UNLOCKED = "NEW_SKIN_UNLOCKED";

    public const string NO_ADS = "NO_ADS";
    /// <summary>
    /// In both tables the share-best text contains a % where a score would go, while the share-skin
    /// text has none.
    /// </summary>
    public const string SHARE_NEW_BEST_MESSAGE = "SHARE_NEW_BEST_MESSAGE";
    public const string SHARE_NEW_SKIN_MESSAGE = "SHARE_NEW_SKIN_MESSAGE";
    /// <summary>
    /// The key text differs from the constant's name; lookups still match because both tables are
    /// built with the constant, not a literal.
    /// </summary>
    public const string LOCAL_NOTIFICATION = "PUSH_MESSAGE";
    public const string QUIT = "QUIT";
    public const string YES = "YES";
    public const string NO = "NO";
    public const string FREE_COINS = "FREE_COINS";
    /// <summary>
    /// Keys for the credit lines; both tables give them identical values.
    /// </summary>
    public const string GARMEZA_STUDIO = "GARMEZA_STUDIO";
    public const string GAME_DESIGN = "GAME_DESIGN";
    public const string PELRIZA_JALVIMEX = "PELRIZA_JALVIMEX";
    public const string PROGRAMMING = "PROGRAMMING";
    public const string FENSANIX_DORROVEL = "FENSANIX_DORROVEL";
    public const string ART = "ART";
    public const string BELDENOR_ALROTOR = "BELDENOR_ALROTOR";

    public const string PAUSE = "PAUSE";
    public const string CONTINUE_FOR_AD = "CONTINUE_FOR_AD";
    public const string FREE_GIFT = "FREE_GIFT";

    public const string UNLOCK_NEW_SKIN = "UNLOCK_NEW_SKIN";
    public const string EARN_COINS_FOR_AD = "EARN_COINS_FOR_AD";
    public const string RATE_US = "RATE_US";

    public const string CHALLENGE_COMPLETED = "CHALLENGE_COMPLETED";
    public const string CHALLENGE_FAILED = "CHALLENGE_FAILED";

    public const string EMPTY = "";

    /// <summary>
    /// Challenge goal texts; every value in both tables carries a % where the target count belongs,
    /// and the tables themselves never fill it in.
    /// </summary>
    public const string CHALLENGE_SCORE = "CHALLENGE_SCORE";
    public const string CHALLENGE_STARS = "CHALLENGE_STARS";
    public const string CHALLENGE_DOUBLE_SAVES = "CHALLENGE_DOUBLE_SAVES";
    public const string CHALLENGE_TRIPPLE_SAVES = "CHALLENGE_TRIPPLE_SAVES";
    public const string CHALLENGE_QUATRO_SAVES = "CHALLENGE_QUATRO_SAVES";
    public const string CHALLENGE_BOTTLE = "CHALLENGE_BOTTLE";
    public const string CHALLENGE_BIRDS = "CHALLENGE_BIRDS";
    public const string CHALLENGE_FROGS = "CHALLENGE_FROGS";
    public const string CHALLENGE_DUCKS = "CHALLENGE_DUCKS";
    public const string CHALLENGE_LEVELS = "CHALLENGE_LEVELS";
    public const string CHALLENGE_SHOOT_ARROWS = "CHALLENGE_SHOOT_ARROWS";

    /// <summary>
    /// Challenge condition texts; only the limited arrows and limited time entries carry a %, the
    /// others are fixed sentences.
    /// </summary>
    public const string CHALLENGE_CONDITION_LIMITED_ARROWS = "CHALLENGE_CONDITION_LIMITED_ARROWS";
    public const string CHALLENGE_CONDITION_LIMITED_TIME = "CHALLENGE_CONDITION_LIMITED_TIME";
    public const string CHALLENGE_CONDITION_NO_INJURE = "CHALLENGE_CONDITION_NO_INJURE";
    public const string CHALLENGE_CONDITION_ALL_STARS = "CHALLENGE_CONDITION_ALL_STARS";
    public const string CHALLENGE_CONDITION_IMMORTAL = "CHALLENGE_CONDITION_IMMORTAL";
    public const string CHALLENGE_CONDITION_FAST_DIE = "CHALLENGE_CONDITION_FAST_DIE";

    
	/// <summary>
	/// Runs once, before the first read of eng or rus; reading a const alone does not trigger it,
	/// because const values are compiled into the code that uses them.
	/// </summary>
	static Strings() {
		
		// Collection initializers call Add, so a repeated key here throws ArgumentException, which
		// inside a static constructor surfaces as TypeInitializationException and leaves Strings
		// unusable for the rest of the run.
		eng = new Dictionary<string, string>() {

            { GARMEZA_STUDIO, "Garmeza Studio"},
            { GAME_DESIGN, "game design:"},
            { PELRIZA_JALVIMEX, "Pelriza Jalvimex"},
            { PROGRAMMING, "programming:"},
            { FENSANIX_DORROVEL, "Fensanix Dorrovel"},
            { ART, "art:"},
            { BELDENOR_ALROTOR, "Beldenor Alrotor"},

            { NO_ADS, "Remove ads"},

            { UPGRADE_ARROW_RESISTANCE, "ARROW RESISTANCE"},
		    { UPGRADE_HEALTH, "HEALTH"},
    		{ UPGRADE_STARS, STARS},       
            { UPGRADE_AIM, "AIM"},
            
            { UPGRADES, "Upgrades"},
            { STARS, "Stars"},
            { SKINS, "Skins"},
            { TRY, TRY},
            { CHALLENGE_FAILED, "Challenge failed!"},
            { CHALLENGE_COMPLETED, "Challenge completed!"},
            
            { CHALLENGES, "Challenges"},
            { CHALLENGE, "Challenge"},
            
            { RULES, "Shoot the rope to save hanged people."},
            { SHOOT_THE_ROPE_NOT_ME, "Shoot the rope not me!"},
            { CONTINUE_FOR_AD, "Continue playing?"},
            { FREE_COINS, "Free stars!"},
            
            { SHOP, "Shop"},
            { BEST_SCORE, "BEST"},
            { NEW_BEST_SCORE, "New record!"},
            { TUTORIAL, "Tutorial"},
            { TAP_TO_PLAY, "Tap to play"},
            { SETTINGS, "Settings"},
            { NEW_SKIN_UNLOCKED, "New skin unlocked!"},
            
            { SHARE_NEW_BEST_MESSAGE, "I just scored % points in #Gibbets!"},
            { SHARE_NEW_SKIN_MESSAGE, "I just unlocked new skin in #Gibbets!"},
            { LOCAL_NOTIFICATION, "Come back and get your gift!"},

            { QUIT, "Would you like to exit?"},
            { YES, "Yes"},
            { NO, "No"},
            { PAUSE, "Pause"},
		{ FREE_GIFT, "Free gift!"},
		{ UNLOCK_NEW_SKIN, "New skin!"},
    		{ EARN_COINS_FOR_AD, "Earn stars"},
            { RATE_US, "Like the game? Rate us!"},

            {EMPTY, EMPTY},
            
            { CHALLENGE_SCORE, "- Score % points."},
            { CHALLENGE_STARS, "- Collect % stars." },
            { CHALLENGE_DOUBLE_SAVES, "- Achieve % double saves."},
            { CHALLENGE_TRIPPLE_SAVES, "- Achieve % triple saves."},
            { CHALLENGE_QUATRO_SAVES, "- Achieve % quadruple saves."},
            { CHALLENGE_BOTTLE, "- Destroy % bottles." },
            { CHALLENGE_BIRDS, "- Make % birds fly away." },
            { CHALLENGE_FROGS, "- Scare % frogs."},
            { CHALLENGE_DUCKS, "- Shoot % ducks." },
            { CHALLENGE_LEVELS, "- Clear % levels." },
            { CHALLENGE_SHOOT_ARROWS, "- Shoot % arrows." },
            { CHALLENGE_CONDITION_LIMITED_ARROWS, "- Arrows = %."},
            { CHALLENGE_CONDITION_LIMITED_TIME, "- Limited time %."},
            { CHALLENGE_CONDITION_NO_INJURE, "- Deadly arrows."},
            { CHALLENGE_CONDITION_ALL_STARS, "- Collect all stars."},
            { CHALLENGE_CONDITION_IMMORTAL, "- Immortal hangmans."},
            { CHALLENGE_CONDITION_FAST_DIE, "- Low HP"},
           
		};
		// Must hold the same keys as eng; a key missing here makes an indexer lookup on the
		// Russian table throw KeyNotFoundException even though the English one works.
		rus = new Dictionary<string, string>() {
			{ GARMEZA_STUDIO, "Garmeza Studio"},
            { GAME_DESIGN, "game design:"},
            { PELRIZA_JALVIMEX, "Pelriza Jalvimex"},
            { PROGRAMMING, "programming:"},
            { FENSANIX_DORROVEL, "Fensanix Dorrovel"},
            { ART, "art:"},
            { BELDENOR_ALROTOR, "Beldenor Alrotor"},

            { NO_ADS, "Без рекламы"},

            { UPGRADE_ARROW_RESISTANCE, "ЗАЩИТА ОТ СТРЕЛ"},
            { UPGRADE_HEALTH, "ЗДОРОВЬЕ"},
    		{ UPGRADE_STARS, "РАДУЖНЫЕ ЗВЕЗДЫ"},       
            { UPGRADE_AIM, "ПРИЦЕЛ"},
            
            { UPGRADES, "Улучшения"},
            { STARS, "Звезды"},
            { SKINS, "Футболки"},
            { TRY, "попробовать"},
            { CHALLENGE_FAILED, "Испытание провалено!"},
            { CHALLENGE_COMPLETED, "Испытание пройдено!"},
		{ CHALLENGES, "Испытания"},
		{ CHALLENGE, "Испытание"},
            
            { RULES, "Стреляйте в веревку, чтобы спасать повешенных человечков."},
            { SHOOT_THE_ROPE_NOT_ME, "Стреляйте в веревку, а не в меня!"},
            { CONTINUE_FOR_AD, "Продолжить играть?"},
            { FREE_COINS, "Звездочки бесплатно!"},
            
            { SHOP, "Магазин"},
            { BEST_SCORE, "Рекорд"},
            { NEW_BEST_SCORE, "Новый рекорд!"},
            { TUTORIAL, "Обучение"},
            { TAP_TO_PLAY, "Коснитесь, чтобы играть"},
            { SETTINGS, "Настройки"},
            { NEW_SKIN_UNLOCKED, "Новая футболка!"},

            { SHARE_NEW_BEST_MESSAGE, "Я набрал % очков в #Gibbets!"},
            { SHARE_NEW_SKIN_MESSAGE, "У меня новая футболку в #Gibbets!"},
            { LOCAL_NOTIFICATION, "Возращайтесь и получите подарок!"},
            
            { QUIT, "Вы действительно хотите выйти?"},
            { YES, "Да"},
            { NO, "Нет"},
            { PAUSE, "Пауза"},
		{ FREE_GIFT, "Бесплатный подарок!"},
		{ UNLOCK_NEW_SKIN, "Новая футболка!"},
    		{ EARN_COINS_FOR_AD, "Заработайте звездочки!"},
            { RATE_US, "Понравилась игра? Оцените нас!"},

            {EMPTY, EMPTY},

            { CHALLENGE_SCORE, "- Наберите % очков."},
            { CHALLENGE_STARS, "- Соберите % звездочек."},
            { CHALLENGE_DOUBLE_SAVES, "- Сделайте % двойных спасений."},
            { CHALLENGE_TRIPPLE_SAVES, "- Сделайте % тройных спасений."},
            { CHALLENGE_QUATRO_SAVES, "- Сделайте % четверных спасений."},
            { CHALLENGE_BOTTLE, "- Разбейте % бутылок." },
            { CHALLENGE_BIRDS, "- Заставьте улететь % птиц."},
            { CHALLENGE_FROGS, "- Прогоните % лягушек."},
            { CHALLENGE_DUCKS, "- Подстрелите % уток." },
            { CHALLENGE_LEVELS, "- Пройдите % уровней."},
            { CHALLENGE_SHOOT_ARROWS, "- Выстрелите % раз."},
    		{ CHALLENGE_CONDITION_LIMITED_ARROWS, "- Стрелы ограничены. % стрел."},
            { CHALLENGE_CONDITION_LIMITED_TIME, "- Время ограничено. % секунд."},
            { CHALLENGE_CONDITION_NO_INJURE, "- Убийственные стрелы."},
            { CHALLENGE_CONDITION_ALL_STARS, "- Соберите все звездочки."},
            { CHALLENGE_CONDITION_IMMORTAL, "- Бессмертные человечки."},
            { CHALLENGE_CONDITION_FAST_DIE, "- Мало здоровья."},
        
        };

	}

    /// <summary>
    /// Logs one string made of every distinct character the tables could show: all characters found
    /// in the values of both tables, plus a fixed seed set.
    /// </summary>
    public static void PrintAllStrings() {
        // Seed characters appear in the output whether or not any text contains them.
        HashSet<char> set = new HashSet<char>() {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' ', ':', '(', ')', 'x', '[', ']', '/', '+'};

        // Both tables go through the same loop, so a letter used only in Russian still ends up in
        // the output once.
        Dictionary<string, string>[] dicts = new Dictionary<string, string>[] {eng, rus};

        // Walks every value of each table; keys are never examined.
        foreach (Dictionary<string, string> it in dicts) {
            foreach (KeyValuePair<string, string> pair in it) {
                string a = pair.Value;
                // HashSet.Add ignores a character already present, so a letter found in many
                // values is stored only once.
                for (int i = 0; i < a.Length; ++i) {
                    char c = a[i];
                    set.Add(c);
                }
            }
        }

        // Characters are appended in the set's enumeration order, which HashSet does not define,
        // so the output order should not be relied on.
        string str = string.Empty;
        foreach (char c in set) {
            str += c;
        }
        
        // The result goes only to the Unity console log; nothing is returned.
        Debug.Log(str);
    }

}
