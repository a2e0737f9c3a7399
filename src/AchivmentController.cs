/*
 * Builds the achievement set from a fixed key table and player statistics, restores saved unlock
 * flags, grants newly earned rewards and fills the achievement list UI. The constructor fills
 * achievementKeys. Init pairs each table row, by position, with a statistic and a target in a
 * fresh Archive, then loads, checks and saves it. CheckAllAchive, called from
 * AchivmentCheck.AddValue, simply reruns Init. OnOpenPanel reads the Archive left by the latest
 * Init to create one row per entry, and MoveToCurrAchive opens the panel and scrolls toward an
 * achievement's row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchivmentController : MonoBehaviour 
{
    /// <summary>
    /// Divisor for the collection percentage; being a float, it turns ownedCardKinds /
    /// collectionCardMax into float division instead of integer division.
    /// </summary>
    public const float collectionCardMax = 8f;
    /// <summary>
    /// Number of level slots scanned in Init, and also the target for the first achievement.
    /// </summary>
    public const int maxLevels = 90;
   [SerializeField]
    private GameObject ContentObject;
    [SerializeField]
    private GameObject ScrollContent;
    [SerializeField]
    private Scrollbar Scroll;

    /// <summary>
    /// Replaced by a new Archive on every Init call; OnOpenPanel and the gift logic read whatever
    /// the latest call left here, so Init must run before the panel is opened.
    /// </summary>
    Archive MyArchive;

    /// <summary>
    /// One table row: localization keys for the title and description, and two parallel lists
    /// ending in '&amp;' that name reward keys and their amounts.
    /// </summary>
    public struct AchivmentKeys
    { 
         public string keyDiscription;
        public string key;
        public string keyGift;
        public string countGift;
    }
    /// <summary>
    /// Order matters: Init assigns statistics by index into this list, and each achievement's id is
    /// its position plus one.
    /// </summary>
    List<AchivmentKeys> achievementKeys;
    /// <summary>
    /// Fills the table in a fixed order: one level-count entry, then nine groups of five entries,
    /// each group sharing one description key. Each keyGift name is a PlayerPrefs key that
    /// CheckAchievements raises by the matching countGift amount, so
    /// 'bonusLeft0&amp;bonusLeft3&amp;' with '1&amp;1&amp;' gives one of each.
    /// </summary>
    public AchivmentController()
    {
        List<AchivmentKeys> temp = new List<AchivmentKeys>();
        temp.Add(new AchivmentKeys() { keyDiscription = "TheJourneyOfMarcoPoloDiscription", key = "TheJourneyOfMarcoPolo", keyGift = "bonusLeft0&bonusLeft1&bonusLeft2&bonusLeft3&", countGift = "2&1&1&2&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "noTimeForAMeditationDiscription", key = "NoTimeForAMeditation", keyGift = "bonusLeft0&", countGift = "1&" });
        // The description key is reused from the row above; OnOpenPanel later puts this row's own
        // target into the text.
        temp.Add(new AchivmentKeys() { keyDiscription = "noTimeForAMeditationDiscription", key = "InAHurryToTheTeaCeremony", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "noTimeForAMeditationDiscription", key = "NomadFromTheNorth", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "noTimeForAMeditationDiscription", key = "HonorOfShinobi", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "noTimeForAMeditationDiscription", key = "DivineWind", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });

        temp.Add(new AchivmentKeys() { keyDiscription = "SortingYinAndYangDiscription", key = "SortingYinAndYang", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "SortingYinAndYangDiscription", key = "SpringsAndAutumns", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "SortingYinAndYangDiscription", key = "KeeperOfTheStoneGarden", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "SortingYinAndYangDiscription", key = "ImperialMagistrate", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "SortingYinAndYangDiscription", key = "StudentOfConfucius", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });

        temp.Add(new AchivmentKeys() { keyDiscription = "VillageShamanDiscription", key = "VillageShaman", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "VillageShamanDiscription", key = "TravelingTaoist", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "VillageShamanDiscription", key = "SwiftLikeAKatana", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "VillageShamanDiscription", key = "TornadoOfTheSouthSeas", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "VillageShamanDiscription", key = "DragonReflexes", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LuckyRoninDiscription", key = "LuckyRonin", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LuckyRoninDiscription", key = "PersistenceOfWater", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LuckyRoninDiscription", key = "SeasonedSamurai", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LuckyRoninDiscription", key = "ApprenticeOfSunTzu", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LuckyRoninDiscription", key = "TheFirstMarshalOfTheEmpire", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "FineCalligraphyDiscription", key = "FineCalligraphy", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "FineCalligraphyDiscription", key = "ExplorerOfTheMiddleKingdom", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "FineCalligraphyDiscription", key = "JadeMasterpieces", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "FineCalligraphyDiscription", key = "PaintingsByHokusai", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "FineCalligraphyDiscription", key = "LegacyOfThePastDynasties", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });

        temp.Add(new AchivmentKeys() { keyDiscription = "HintOfMoonRabbitDiscription", key = "HintOfMoonRabbit", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "HintOfMoonRabbitDiscription", key = "TreatyWithKitsune", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "HintOfMoonRabbitDiscription", key = "HelpOfTheAncestorSpirits", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "HintOfMoonRabbitDiscription", key = "AdvicesOfTheYellowDragon", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "HintOfMoonRabbitDiscription", key = "BlessingOfAmaterasu", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "AscetismAndHarmonyDiscription", key = "AscetismAndHarmony", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "AscetismAndHarmonyDiscription", key = "TaoistWayOfLife", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "AscetismAndHarmonyDiscription", key = "StraightWayToShaoLin", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "AscetismAndHarmonyDiscription", key = "TibetanMonk", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "AscetismAndHarmonyDiscription", key = "TheEnlightenedOne", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });

        temp.Add(new AchivmentKeys() { keyDiscription = "TwoRiceSeedsDiscription", key = "TwoRiceSeeds", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "TwoRiceSeedsDiscription", key = "TwoBranchesOfAClan", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "TwoRiceSeedsDiscription", key = "TwoShoresOfTheYellowRiver", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "TwoRiceSeedsDiscription", key = "TwoAdvisersOfTheEmperor", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "TwoRiceSeedsDiscription", key = "TwoGoldenDragons", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LongLastingMeditationDiscription", key = "LongLastingMeditation", keyGift = "bonusLeft0&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LongLastingMeditationDiscription", key = "FollowingTheWarriorCode", keyGift = "bonusLeft3&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LongLastingMeditationDiscription", key = "WatchmanOnTheGreatWall", keyGift = "bonusLeft2&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LongLastingMeditationDiscription", key = "EmperorsBodyguard", keyGift = "bonusLeft1&", countGift = "1&" });
        temp.Add(new AchivmentKeys() { keyDiscription = "LongLastingMeditationDiscription", key = "OathOfTheDevotion", keyGift = "bonusLeft0&bonusLeft3&", countGift = "1&1&" });

        achievementKeys = temp;
    }

    /// <summary>
    /// Recomputes every statistic, defines 46 properties and 46 achievements, then applies saved
    /// state and checks for new unlocks. Because each call creates a new Archive, repeated calls
    /// never hit the duplicate-name exceptions in DefineProperty and DefineAchivment.
    /// </summary>
    public void Init()
    {
        MyArchive = new global::Archive();
        int n = 0;

        int completeLevels = 0;
        // Counts completed levels among indices 0 to 89; LevelManager.instance must already exist
        // here.
        for (int i = 0; i < maxLevels; i++)
        {
            if (LevelManager.instance.GetLevelPrefs(i).completed)
            {
                completeLevels++;
            }
        }
        int collectionPercent = 0;
        int ownedCardKinds = 0;


        // A card kind counts as owned when its count is above zero, however many copies there are.
        for (int i = 0; i < CollectionPopup.nCards.Length; i++)
        {
            if (CollectionPopup.nCards[i] > 0)
            {
                ownedCardKinds ++;
            }
        }

        // Example: 3 owned kinds gives 3 / 8f * 100 = 37.5, truncated to 37, which meets the 20
        // target but not 40. Eight or more owned kinds give 100 or more.
        collectionPercent = (int)(ownedCardKinds / collectionCardMax * 100);
        // Each call takes the next table key through n++, and the id argument, read after the
        // increment, is the 1-based position. These calls must stay in the same order and number
        // as the table rows. Here the completed-level count is compared to maxLevels.
        MyArchive.DefineProperty(achievementKeys[n++].key, completeLevels, maxLevels, Archive.GraterThanOrEqual, n);
        // The five time rows use LesserThan with limits falling from 300 down to 60, matching the
        // noTimeForAMeditation group of the table.
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.TimeSpendForLevel, 300, Archive.LesserThan, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.TimeSpendForLevel, 240, Archive.LesserThan, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.TimeSpendForLevel, 180, Archive.LesserThan, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.TimeSpendForLevel, 120, Archive.LesserThan, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.TimeSpendForLevel, 60, Archive.LesserThan, n);

        // From here on every row uses GraterThanOrEqual with rising targets in groups of five,
        // matching the table groups in order; this group is SortingYinAndYang.
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.oneCategoryTiles, 10, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.oneCategoryTiles, 50, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.oneCategoryTiles, 100, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.oneCategoryTiles, 200, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.oneCategoryTiles, 500, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.inTimeThreeTiles, 10, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.inTimeThreeTiles, 50, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.inTimeThreeTiles, 100, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.inTimeThreeTiles, 200, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.inTimeThreeTiles, 500, Archive.GraterThanOrEqual, n);

        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.GamesWin, 20, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.GamesWin, 100, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.GamesWin, 250, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.GamesWin, 500, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.GamesWin, 1000, Archive.GraterThanOrEqual, n);
        // The collection targets are percentages, which is why OnOpenPanel adds '%' to the
        // FineCalligraphy description.
        MyArchive.DefineProperty(achievementKeys[n++].key, collectionPercent, 20, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, collectionPercent, 40, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, collectionPercent, 60, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, collectionPercent, 80, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, collectionPercent, 100, Archive.GraterThanOrEqual, n);

        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.BonusUsed, 50, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.BonusUsed, 250, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.BonusUsed, 500, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.BonusUsed, 1000, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.BonusUsed, 2000, Archive.GraterThanOrEqual, n);

        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.levelsCompleteWithOutHelp, 10, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.levelsCompleteWithOutHelp, 25, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.levelsCompleteWithOutHelp, 50, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.levelsCompleteWithOutHelp, 100, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.levelsCompleteWithOutHelp, 250, Archive.GraterThanOrEqual, n);

        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.tilesNearOther, 50, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.tilesNearOther, 200, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.tilesNearOther, 1000, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.tilesNearOther, 2000, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.tilesNearOther, 5000, Archive.GraterThanOrEqual, n);

        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.winInARowSomeDays, 7, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.winInARowSomeDays, 30, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.winInARowSomeDays, 60, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.winInARowSomeDays, 120, Archive.GraterThanOrEqual, n);
        MyArchive.DefineProperty(achievementKeys[n++].key, BaseProfile.instance.winInARowSomeDays, 250, Archive.GraterThanOrEqual, n);
            // n is 46 after the calls above, so each table row gets one achievement built from its
            // single property, with id i + 1.
            for (int i = 0; i < n; i++)
        {
            MyArchive.DefineAchivment(achievementKeys[i].key, new List<Property>() { MyArchive.Properties[achievementKeys[i].key] }, achievementKeys[i].keyGift, achievementKeys[i].countGift, i + 1);
        }

        // This order is needed: saved flags are restored first so that CheckAchievements skips
        // achievements already unlocked and does not grant their gifts again, and Save then stores
        // the updated flags.
        MyArchive.FromString();
        MyArchive.CheckAchievements();
        MyArchive.Save();
    }

    /// <summary>
    /// Rebuilds the whole archive from the current statistics; AchivmentCheck.AddValue calls this
    /// after each counter increment.
    /// </summary>
    public void CheckAllAchive()
    {
        Init();
    }

    /// <summary>
    /// Builds the rows only while ContentObject, the row template, is active. The template is
    /// deactivated at the end, so later calls add no duplicate rows, and the rows keep the progress
    /// the Archive held when the panel first opened.
    /// </summary>
    public void OnOpenPanel()
    {
        if (ContentObject.activeSelf)
        {
            for (int i = 0; i < achievementKeys.Count; i++)
            {

                // Each row is a copy of the template, parented under the scroll content in table
                // order.
                GameObject temp = Instantiate(ContentObject);
                acivmentContent ac = temp.GetComponent<acivmentContent>();
                // The gift lists end with '&', so Split yields a trailing empty string. For
                // example 'bonusLeft0&bonusLeft3&' gives three parts, and the loop below, bounded
                // by Length - 1, fills two gift slots.
                var keyGift = achievementKeys[i].keyGift.Split('&');
                var countGift = achievementKeys[i].countGift.Split('&');

                temp.transform.parent = ScrollContent.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
                temp.transform.localPosition = new Vector3(0, 0, 0);
                ac.name.text = Localization.GetText(achievementKeys[i].key);
                for (int a = 0; a < keyGift.Length - 1; a++)
                {
                    ac.objGift[a].SetActive(true);
                    // The sprite is loaded from Resources under imgGift/ with the reward key as
                    // its file name.
                    ac.imgGift[a].sprite = Resources.Load<Sprite>("imgGift/" + keyGift[a]);
                    ac.imgGift[a].SetNativeSize();
                    ac.countGift[a].text = countGift[a];
                }

                // Locked rows show partial progress, so a Progress() of 0.374 is shown as 37%.
                // Unlocked rows are set to full whatever the current statistics are.
                if (MyArchive.Achivments[achievementKeys[i].key].unlocked == false)
                {
                    ac.sliderProgress.value = MyArchive.Achivments[achievementKeys[i].key].Progress();
                    ac.textSliderProgress.text = Mathf.Round(MyArchive.Achivments[achievementKeys[i].key].Progress() * 100).ToString() + "%";
                }
                else
                {
                    ac.sliderProgress.value = 1;
                    ac.textSliderProgress.text = "100%";
                }

                // The translated description may hold a capital N placeholder. Every N is replaced
                // with the row's target (MaxValue), with '%' added for the collection group.
                string temptext = Localization.GetText(achievementKeys[i].keyDiscription);

                if (temptext.Contains("N"))
                {
                    if (achievementKeys[i].keyDiscription == "FineCalligraphyDiscription")
                    {
                        temptext = temptext.Replace("N", ((MyArchive.Properties[achievementKeys[i].key].MaxValue)).ToString() + "%");
                    }
                    else
                    {
                        temptext = temptext.Replace("N", ((MyArchive.Properties[achievementKeys[i].key].MaxValue)).ToString());
                    }
                }

                ac.discription.text = temptext;

                // The check mark is only ever switched on here, never off, since rows are built
                // once.
                if (MyArchive.Achivments[achievementKeys[i].key].unlocked == true)
                {
                    ac.imgCheck.gameObject.SetActive(true);
                }
            }
        }
        // Deactivated even on the first call, after the copies are made; this is what stops
        // rebuilding.
        ContentObject.SetActive(false);
    }

    /// <summary>
    /// Opens the panel and fires the scrollbar's change listeners with a position computed from the
    /// id; it does not set Scroll.value. curAchiveID is a float, so the division is not truncated.
    /// With 46 children, id 1 gives 1 and id 11 gives 1 - 10/46 ≈ 0.78.
    /// </summary>
    public void MoveToCurrAchive(float curAchiveID)
    {
        this.GetComponent<PopupPanel>().OpenPanel(false);
        Scroll.onValueChanged.Invoke(1 - ((curAchiveID - 1) / ScrollContent.transform.childCount));
    }
}
