/*
 * Holds named properties and the achievements built on them, decides which achievements become
 * unlocked, grants their rewards through PlayerPrefs and keeps the unlock flags as a
 * space-separated string in BaseProfile. Callers define properties, then achievements that use
 * them, then call FromString, CheckAchievements and Save in that order, as
 * AchivmentController.Init does.
 */
using System.Collections.Generic;
using UnityEngine;


public class Archive
{
    /// <summary>
    /// Rule strings handed to each Property together with its target.
    /// </summary>
    public const string GraterThan = ">";
    public const string GraterThanOrEqual = ">=";
    public const string LesserThan = "<";
    public const string LesserThanOrEqual = "<=";
    public const string Equal = "==";

    
    // Properties dictionary
    private Dictionary<string, Property> m_Props = new Dictionary<string, Property>();

    // Achivments dictionary
    private Dictionary<string, Achivment> m_Achivements = new Dictionary<string, Achivment>();
    
    public Archive()
    {
    }

    /// <summary>
    /// Writes one flag per achievement in dictionary enumeration order, each followed by a space;
    /// three achievements with only the middle one unlocked give "0 1 0 ".
    /// </summary>
    public void Save()
    {
        string str = string.Empty;
        foreach (var item in m_Achivements)
        {
            str += (item.Value.unlocked ? 1 : 0) + " ";
        }

        BaseProfile.instance.Achivements = str;
    }

    /// <summary>
    /// Reads the flags back by position in the same enumeration order Save uses. The trailing space
    /// yields an extra empty element, and if fewer flags are stored than there are achievements,
    /// the rest stay locked.
    /// </summary>
    public void FromString()
    {
        if (BaseProfile.instance.Achivements == string.Empty)
            return;

        string[] values = BaseProfile.instance.Achivements.Split(' ');

        int j = 0;
        foreach (var item in m_Achivements)
        {
            // j advances only when the bound check passes, keeping it in step with the achievement
            // being visited.
            if (j < values.Length && values[j++] == "1")
                item.Value.SetUnloked();
        }
    }

    public Dictionary<string, Achivment> Achivments
    {
        get { return m_Achivements; }
    }
    public Dictionary<string, Property> Properties
    {
        get { return m_Props; }
    }

    /// <summary>
    /// Define property tracked by the achievements
    /// </summary>
    public void DefineProperty(string name, int initvalue, int maxvalue, string rule, int id)
    {
        // Names must be unique per Archive; a repeat throws rather than replacing the existing
        // property.
        if (m_Props.ContainsKey(name))
            throw new AchivmentExeption("Archive already has this property");

        m_Props[name] = new Property(name, initvalue, maxvalue, rule, id);
    }

    /// <summary>
    /// Define achivment like player get first level 
    /// or player achieve maximum level "Master"
    /// </summary>
    public void DefineAchivment(string name, List<Property> prop, string keyGift, string countGift, int id)
    {
        if (m_Achivements.ContainsKey(name))
            throw new AchivmentExeption("Archive already has this achivment");

        m_Achivements[name] = new Achivment(name, prop, keyGift, countGift, id);      
    }
    /// <summary>
    /// Obtain some property value
    /// </summary>
    public int GetValue(string PropName)
    {
        return m_Props[PropName].Value;
    }

    public void SettValue(string PropName, int value)
    {
        m_Props[PropName].Value = value;      
    }

    /// <summary>
    /// Add value to this property
    /// </summary>
    public void AddValue(string PropName, int value)
    {
        m_Props[PropName].Value += value;      
    }

    /// <summary>
    /// Check all achievments
    /// </summary>
    public void CheckAchievements()
    {
        // Already unlocked achievements are skipped, so each reward is granted once per unlock.
        foreach (var item in m_Achivements)
        {
            if (!item.Value.unlocked)
            {
                var completed = 0;

    
                foreach (var prop in item.Value.Properties)
                {
                    if (prop.IsActive())
                    {
                        completed++;
                    }
                }

                // An achievement unlocks only when every one of its properties reports active; one
                // with no properties also passes, since 0 equals 0.
                if (completed == item.Value.Properties.Count)
                {

                    // The popup queue is fed only while the scene named Game is loaded.
                    if (Application.loadedLevelName == "Game")
                    {
                        AchivmentCheck.stackAchive.Add(item.Value);
                    }
                    item.Value.SetUnloked();


                    var keys = item.Value.KeyInapp.Split('&');
                    var countGift = item.Value.countGift.Split('&');
                    for (int i = 0; i < keys.Length - 1; i++)
                    {
                        // A missing reward key starts from 3 before the gift is added, so an
                        // absent bonusLeft0 plus a gift of 2 stores 5.
                        PlayerPrefs.SetInt(keys[i], PlayerPrefs.GetInt(keys[i], 3) + int.Parse(countGift[i]));
                        PlayerPrefs.Save();
                    }
                    // Copies the updated counts bonusLeft0, bonusLeft1 and so on into the running
                    // game and refreshes its bonus buttons so the rewards show at once.
                    if (Application.loadedLevelName == "Game")
                    {
                        MajongGame game = Game.instance as MajongGame;
                        for (int i = 0; i < game.boughtBonusesLeft.Length; i++)
                        {
                            game.boughtBonusesLeft[i] = PlayerPrefs.GetInt("bonusLeft" + i);
                        }
                        game.UpdateBonusButtons();
                    }
                }
            }

        }
    }

}
