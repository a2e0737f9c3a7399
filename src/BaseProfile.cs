/*
 * Keeps every player setting, counter and record in PlayerPrefs under a fixed string key, so the
 * object itself holds no state and the singleton is only a shared access point. Each setter writes
 * its key and then calls save(), which flushes PlayerPrefs to storage on every single assignment.
 * Getters come in two styles: some return a default without touching storage, while others write
 * their default and save the first time they are read, so the key exists from then on. Two methods
 * add up earned stars through LevelManager, and the static tables give the star cost of opening
 * map areas and packs.
 */
using UnityEngine;

public class BaseProfile  {
    /// <summary>
    /// Created on the first read of instance and never replaced; because all data lives in
    /// PlayerPrefs, even a second BaseProfile would read and write the same values.
    /// </summary>
    private static BaseProfile _instance;
    /// <summary>
    /// Star cost of each map area by index. LevelsTimeMode compares entry i with the stars from
    /// area i-1, so entry 0 belongs to the first area, which costs nothing; for example area 3
    /// needs 14.
    /// </summary>
    public static readonly int[] unlockAreaCoins = new int[7]{0,10,12,14,16,18,20};
    /// <summary>
    /// Star cost of each pack by index, with the first pack free.
    /// </summary>
    public static readonly int[] unlockPackCoins = new int[3]{0,40,80};

    public static string SERVER_VERSION = string.Empty;

    public static BaseProfile instance {
        get {
            if (_instance == null) {
                _instance = new BaseProfile();
            }
            return _instance;
        }
    }

    // variables
    public bool firstLaunch {
        // A missing key reads as 1, so a fresh install reports true until the setter stores false;
        // the other firstLaunch flags follow the same rule.
        get {
            return PlayerPrefs.GetInt("firstLaunch", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("firstLaunch", value ? 1 : 0);
            save();
        }
    }
    public bool firstLaunchBlitzGame {
        get {
            return PlayerPrefs.GetInt("firstLaunchBlitzGame", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("firstLaunchBlitzGame", value ? 1 : 0);
            save();
        }
    }
    public bool firstLaunchLevelsGrid {
        get {
            return PlayerPrefs.GetInt("firstLaunchLevelsGrid", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("firstLaunchLevelsGrid", value ? 1 : 0);
            save();
        }
    }
    /// <summary>
    /// Stored under "TutorialShown", a different key from the lower-case tutorialShown below,
    /// because PlayerPrefs keys are case-sensitive. Game reads this one: until it is true, neither
    /// the back button nor loss of focus opens the pause dialog.
    /// </summary>
    public bool TutorialShown {
        get {
            return PlayerPrefs.GetInt("TutorialShown", 0) == 1;
        }
        set {
            PlayerPrefs.SetInt("TutorialShown", value ? 1 : 0);
            save();
        }
    }
    public bool firstLaunchBlitz {
        get {
            return PlayerPrefs.GetInt("firstLaunchBlitz", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("firstLaunchBlitz", value ? 1 : 0);
            save();
        }
    }
    public bool tutorialShown {
        get {
            return PlayerPrefs.GetInt("tutorialShown", 0) == 1;
        }
        set {
            PlayerPrefs.SetInt("tutorialShown", value ? 1 : 0);
            save();
        }
    }
    public bool isClassic {
        get {
            // Defaults to true when absent; Game reports "classic" or "blitz" to analytics at
            // level start from this flag.
            return PlayerPrefs.GetInt("isClassic", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("isClassic", value ? 1 : 0);
            save();
        }
    }
    public int lastPlayedLevel {
        get {
            // The first read writes 0 and saves, so later reads find the key and call GetInt
            // without a fallback.
            if (!PlayerPrefs.HasKey("last_played_level")) {
                PlayerPrefs.SetInt("last_played_level", 0);
                save();
                return 0;
            }
            return PlayerPrefs.GetInt("last_played_level");
        }
        set {
            PlayerPrefs.SetInt("last_played_level", value);
            save();
        }
    }
    public int score {
        get {
            return PlayerPrefs.GetInt("score", 0);
        }
        set {
            PlayerPrefs.SetInt("score", value);
            save();
        }
    }
    public int IdTournamentLvl {
        get {
            return PlayerPrefs.GetInt("IdTournamentLvl", 0);
        }
        set {
            PlayerPrefs.SetInt("IdTournamentLvl", value);
            save();
        }
    }
    public int numOpenDice {
        get {
            // numOpenDice and selectedDice both default to 2 without writing the key.
            return PlayerPrefs.GetInt("numOpenDice", 2);
        }
        set {
            PlayerPrefs.SetInt("numOpenDice", value);
            save();
        }
    }
    public int selectedDice {
        get {
            return PlayerPrefs.GetInt("selectedDice", 2);
        }
        set {
            PlayerPrefs.SetInt("selectedDice", value);
            save();
        }
    }
    public float time {
        get {
            // Same first-read seeding as lastPlayedLevel, here with a float.
            if (!PlayerPrefs.HasKey("time")) {
                PlayerPrefs.SetFloat("time", 0);
                save();
            }
            return PlayerPrefs.GetFloat("time");
        }
        set {
            PlayerPrefs.SetFloat("time",value);
            save();
        }
    }
    public string uid {
        get {
            // Returns the empty string until assigned, and reading does not create the key.
            return PlayerPrefs.GetString("uid", string.Empty);
        }
        set {
            PlayerPrefs.SetString("uid", value);
            save();
        }
    }
    public System.DateTime date {
        get {
            // The first read stamps the current local time. The value goes through
            // DateTime.ToString() and comes back through DateTime.Parse, both in the current
            // culture's default format; a stored string that does not parse makes the getter throw
            // a FormatException.
            if (!PlayerPrefs.HasKey("date")) {
                PlayerPrefs.SetString("date", System.DateTime.Now.ToString());
                save();
            }
            return System.DateTime.Parse(PlayerPrefs.GetString("date"));
        }
        set {
            PlayerPrefs.SetString("date", value.ToString());
            save();
        }
    }
    public int highscore {
        get {
            if (!PlayerPrefs.HasKey("highscore")) {
                PlayerPrefs.SetInt("highscore", 0);
                save();
            }
            // The setter stores whatever it is given, including a lower value, so comparing
            // against the old highscore is up to the caller.
            return PlayerPrefs.GetInt("highscore");
        }
        set {
            PlayerPrefs.SetInt("highscore", value);
            save();
        }
    }
    public bool removeAds {
        get {
            if (!PlayerPrefs.HasKey("removeAds")) {
                PlayerPrefs.SetInt("removeAds", 0);
                save();
            }
            // Booleans are stored as 0 or 1, and only exactly 1 reads back as true.
            return PlayerPrefs.GetInt("removeAds") == 1;
        }
        set {
            PlayerPrefs.SetInt("removeAds", value ? 1 : 0);
            save();
        }
    }
    public bool showMessage {
        get {
            if (!PlayerPrefs.HasKey("showMessage")) {
                PlayerPrefs.SetInt("showMessage", 0);
                save();
            }
            return PlayerPrefs.GetInt("showMessage") == 1;
        }
        set {
            PlayerPrefs.SetInt("showMessage", value ? 1 : 0);
            save();
        }
    }
    public int gold {
        get {
            if (!PlayerPrefs.HasKey("gold")) {
                PlayerPrefs.SetInt("gold", 0);
                save();
            }
            return PlayerPrefs.GetInt("gold");
        }
        set {
            PlayerPrefs.SetInt("gold", value);
            save();
        }
    }
    public int stars {
        get {
            if (!PlayerPrefs.HasKey("stars")) {
                PlayerPrefs.SetInt("stars", 0);
                save();
            }
            // One stored total under the key "stars", separate from the per-level stars that
            // GetAreaCoins and GetAllCoins add up; Game passes this total to StarFinishPopup.
            return PlayerPrefs.GetInt("stars");
        }
        set {
            PlayerPrefs.SetInt("stars", value);
            save();
        }
    }
    public int difficulty {
        get {
            if (!PlayerPrefs.HasKey("difficulty")) {
                PlayerPrefs.SetInt("difficulty", 0);
                save();
            }
            return PlayerPrefs.GetInt("difficulty");
        }
        set {
            PlayerPrefs.SetInt("difficulty", value);
            save();
        }
    }
    public string name {
        get {
            return PlayerPrefs.GetString("name", "Player");
        }
        set {
            PlayerPrefs.SetString("name", value);
            save();
        }
    }

    // methods
    public void save() {
        // Flushes all pending PlayerPrefs changes to storage, so a run of assignments costs one
        // flush each.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds up the stars of the eight levels from areaIndex*9 on; for areaIndex 2 that is levels
    /// 18 to 25. LevelsTimeMode calls it with i-1 to price area i.
    /// </summary>
    public int GetAreaCoins(int areaIndex) {
        int result = 0;
        for(int i = 0; i < 8; i++) {
            result += LevelManager.instance.GetLevelPrefs(areaIndex*LevelManager.levelsInArea + i).stars;
        }
        return result;
    }

    public int GetAllCoins() {
        int result = 0;
        // Adds the stars of levels levelOffset up to 2*levelOffset-1; with a levelOffset of 3 that
        // is levels 3, 4 and 5, and a levelOffset of 0 gives 0.
        for(int i = 0; i < Main.levelOffset; i++) {
            result += LevelManager.instance.GetLevelPrefs(i+Main.levelOffset).stars;
        }
        return result;
    }

    public static string deviceID {
        get {
            // Unity's per-device identifier, read fresh on each call and never stored in
            // PlayerPrefs.
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>
    /// This and the following counters up to inTimeThreeTiles all write 0 and save on first read;
    /// the setters store the new count as given.
    /// </summary>
    public int oneCategoryTiles {
        get {
            if (!PlayerPrefs.HasKey("oneCategoryTiles")) {
                PlayerPrefs.SetInt("oneCategoryTiles", 0);
                save();
            }
            return PlayerPrefs.GetInt("oneCategoryTiles");
        }
        set {
            PlayerPrefs.SetInt("oneCategoryTiles", value);
            save();
        }
    }
    public int winInARowSomeDays {
        get {
            if (!PlayerPrefs.HasKey("winInARowSomeDays")) {
                PlayerPrefs.SetInt("winInARowSomeDays", 0);
                save();
            }
            return PlayerPrefs.GetInt("winInARowSomeDays");
        }
        set {
            PlayerPrefs.SetInt("winInARowSomeDays", value);
            save();
        }
    }
    public int levelsCompleteWithOutHelp {
        get {
            if (!PlayerPrefs.HasKey("levelsCompleteWithOutHelp")) {
                PlayerPrefs.SetInt("levelsCompleteWithOutHelp", 0);
                save();
            }
            return PlayerPrefs.GetInt("levelsCompleteWithOutHelp");
        }
        set {
            PlayerPrefs.SetInt("levelsCompleteWithOutHelp", value);
            save();
        }
    }
    public int tilesNearOther {
        get {
            if (!PlayerPrefs.HasKey("tilesNearOther")) {
                PlayerPrefs.SetInt("tilesNearOther", 0);
                save();
            }
            return PlayerPrefs.GetInt("tilesNearOther");
        }
        set {
            PlayerPrefs.SetInt("tilesNearOther", value);
            save();
        }
    }
    public int BonusUsed {
        get {
            if (!PlayerPrefs.HasKey("BonusUsed")) {
                PlayerPrefs.SetInt("BonusUsed", 0);
                save();
            }
            return PlayerPrefs.GetInt("BonusUsed");
        }
        set {
            PlayerPrefs.SetInt("BonusUsed", value);
            save();
        }
    }
    public int GamesWin {
        get {
            if (!PlayerPrefs.HasKey("GamesWin")) {
                PlayerPrefs.SetInt("GamesWin", 0);
                save();
            }
            return PlayerPrefs.GetInt("GamesWin");
        }
        set {
            PlayerPrefs.SetInt("GamesWin", value);
            save();
        }
    }
    public int inTimeThreeTiles {
        get {
            if (!PlayerPrefs.HasKey("inTimeThreeTiles")) {
                PlayerPrefs.SetInt("inTimeThreeTiles", 0);
                save();
            }
            return PlayerPrefs.GetInt("inTimeThreeTiles");
        }
        set {
            PlayerPrefs.SetInt("inTimeThreeTiles", value);
            save();
        }
    }
    public int TimeSpendForLevel {
        get {
            if (!PlayerPrefs.HasKey("TimeSpendForLevel")) {
                // Seeded on first read with 60 * 1000, that is 60000, rather than 0.
                PlayerPrefs.SetInt("TimeSpendForLevel", 60 * 1000);
                save();
            }
            return PlayerPrefs.GetInt("TimeSpendForLevel");
        }
        set {
            PlayerPrefs.SetInt("TimeSpendForLevel", value);
            save();
        }
    }
    public string Achivements {
        get {
            // Kept under this exact spelling; returns the empty string until set and is not
            // seeded.
            return PlayerPrefs.GetString("Achivements", string.Empty);
        }
        set {
            PlayerPrefs.SetString("Achivements", value);
            save();
        }
    }
    public string DateMood {
        get {
            if (!PlayerPrefs.HasKey("DateMood")) {
                PlayerPrefs.SetString("DateMood", string.Empty);
                save();
            }
            return PlayerPrefs.GetString("DateMood");
        }
        set {
            PlayerPrefs.SetString("DateMood", value);
            save();
        }
    }
    public string DateMoodMultiplyer {
        get {
            if (!PlayerPrefs.HasKey("DateMoodMultiplyer")) {
                PlayerPrefs.SetString("DateMoodMultiplyer", string.Empty);
                save();
            }
            // The fallback argument here is never used, because the key was created just above if
            // missing.
            return PlayerPrefs.GetString("DateMoodMultiplyer",string.Empty);
        }
        set {
            PlayerPrefs.SetString("DateMoodMultiplyer", value);
            save();
        }
    }
    public float TimerMultiplyer {
        get {
            if (!PlayerPrefs.HasKey("TimerMultiplyer")) {
                // Seeded with 0f on first read.
                PlayerPrefs.SetFloat("TimerMultiplyer", 0f);
                save();
            }
            return PlayerPrefs.GetFloat("TimerMultiplyer");
        }
        set {
            PlayerPrefs.SetFloat("TimerMultiplyer", value);
            save();
        }
    }

    public bool MultiplaerEnabled {
        get {
            if (!PlayerPrefs.HasKey("MultiplaerEnabled")) {
                PlayerPrefs.SetInt("MultiplaerEnabled", 0);
                save();
            }
            // Stored as 0 or 1, seeded to 0, so it reads false until set.
            return PlayerPrefs.GetInt("MultiplaerEnabled") == 1;
        }
        set {
            PlayerPrefs.SetInt("MultiplaerEnabled", value ? 1 : 0);
            save();
        }
    }
    /// <summary>
    /// IP, Version and PORT are fixed values built into the code rather than stored in PlayerPrefs,
    /// so nothing saved on the device changes them.
    /// </summary>
    public static string IP {
        get {
            return "http://mj.gameserver.example";
        }

    }
    public static string Version {
            get {
                return "1.0.0";
            }
        }
    public static string PORT {
        get {
            return string.Empty;
        }
    }

    /// <summary>
    /// Key is "level" + level + "time", for example "level7time". A new time is written when it is
    /// lower than the stored one, or when the stored value is under 0.01, which covers a missing
    /// key read as 0. With 42.5 stored, 38 replaces it and 50 is ignored, so the key keeps the
    /// lowest time. save() runs only when something was written.
    /// </summary>
    public void SetLevelTime(int level,float time) {
        if (PlayerPrefs.GetFloat("level" + level + "time", 0) > time || PlayerPrefs.GetFloat("level" + level + "time", 0) < 0.01) {
            Debug.Log(PlayerPrefs.GetFloat("level" + level + "time") +"    "+ time);
            PlayerPrefs.SetFloat("level" + level + "time", time);
            save();
        }
    }
    public float GetLevelTime(int level) {
        // Returns 0 when no time was ever recorded, the same value SetLevelTime treats as empty.
        return PlayerPrefs.GetFloat("level" + level + "time", 0);
    }
}
