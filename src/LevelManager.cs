/*
 * The levels of a document and the player's progress on them. instance reads the Resources asset
 * "levels"; the XmlDocument constructor serves a level sent by the server. Progress is one Level
 * record a level, kept in PlayerPrefs under "LevelPrefs" + index as a packed int: bit 0
 * available, bit 1 completed, bit 2 visited, stars above. Level 0 is always available.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LevelManager
{
    public const int levelsInArea = 9;

    private static LevelManager _instance;
    public static LevelManager instance {
        get {
            if (_instance == null) {
                _instance = new LevelManager(new LevelsInfo("levels"));
            }
            return _instance;
        }
    }

    private LevelsInfo info;
    private Dictionary<int, Level> records = new Dictionary<int, Level>();

    public int currentLevel;
    public int levelsTotal;

    public LevelManager(XmlDocument xml): this(new LevelsInfo(xml))
    {}

    private LevelManager(LevelsInfo info)
    {
        this.info = info;
        levelsTotal = info.levels.Count;
    }

    public int currentArea {
        get { return currentLevel / levelsInArea; }
    }

    public Level currentLevelPrefs {
        get { return GetLevelPrefs(currentLevel); }
    }

    /// <summary>
    /// The saved record of level i, read afresh; the same object is handed out for the same level,
    /// so a change to its visited flag stays until the next save.
    /// </summary>
    public Level GetLevelPrefs(int i)
    {
        if (i < 0) {
            return null;
        }
        int v = PlayerPrefs.GetInt("LevelPrefs" + i, 0);
        Level level;
        if (!records.TryGetValue(i, out level)) {
            level = new Level(false, false, 0, false);
            records[i] = level;
        }
        level.Update(i == 0 || (v & 1) != 0, (v & 2) != 0, v >> 3, level.visited || (v & 4) != 0);
        return level;
    }

    /// <summary>
    /// Completes the current level with its best stars and makes the next one available.
    /// </summary>
    public void CompleteLevel(int stars)
    {
        Level level = currentLevelPrefs;
        level.Update(true, true, Mathf.Max(level.stars, stars));
        Save(currentLevel, level);
        Level next = GetLevelPrefs(currentLevel + 1);
        next.Update(true);
        Save(currentLevel + 1, next);
        PlayerPrefs.Save();
    }

    public LevelInfo GetLevelInfo(int i)
    {
        return info.levels[i];
    }

    private void Save(int i, Level level)
    {
        PlayerPrefs.SetInt("LevelPrefs" + i, (level.available ? 1 : 0) | (level.completed ? 2 : 0) | (level.visited ? 4 : 0) | (level.stars << 3));
    }
}
