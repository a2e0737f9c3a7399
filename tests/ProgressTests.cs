// Level select and the rules under it: level progress and unlocking, area prices, profile defaults and
// best time, the back stack with popups, the first scene change in a frame and the interstitial gate.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the level screens and the progress rules under them by setting state through the
    /// game's singletons and then driving scenes with host commands. Progress written before Open
    /// lands in prefs that the scenes read when they load, so the order is: set state, then open.
    /// Complete finds its way through the game's own completion, and Button looks up a level's
    /// button in the live scene. Ads counts log lines, so the interstitial checks depend on the
    /// base class capturing Debug output from construction on.
    /// </summary>
    public class ProgressTests : GameTest
    {
        void Open(string scene)
        {
            TutorialSeen();
            host.Start();
            Assert.Equal("", Do("load " + scene));
            Wait(0.5f);
        }

        /// <summary>
        /// CompleteLevel takes only the star count, so the level must be made current first;
        /// completing the same level again keeps its best stars, as the second test shows.
        /// </summary>
        static void Complete(int level, int stars)
        {
            LevelManager.instance.currentLevel = level;
            LevelManager.instance.CompleteLevel(stars);
        }

        /// <summary>
        /// Single throws when no button or more than one carries the index, so each lookup also
        /// checks that the scene holds that level exactly once.
        /// </summary>
        static MahjongLevelButton Button(int level) { return Object.FindObjectsOfType<MahjongLevelButton>().Single(b => b.levelIndex == level); }

        /// <summary>
        /// The log is never cleared within a test, so this count only grows; each matching line
        /// marks one interstitial attempt.
        /// </summary>
        int Ads() { return log.Count(l => l.Contains("no interstitial")); }

        [Fact]
        public void LevelScreensShowStarsLocksAndBestTimeALockerOpensTheRewardPopupAndAnOpenLevelLoadsTheGame()
        {
            // Level 0 gets three stars and a best time of 75 seconds, which the grid shows as
            // 01:15; level 1 is then open but empty, and level 2 stays locked.
            Complete(0, 3);
            BaseProfile.instance.SetLevelTime(0, 75);
            Open("LevelsSimple");
            var simple = Object.FindObjectsOfType<NTStarLevelButton>().OrderBy(b => b.levelIndex).ToArray();
            Assert.Equal("starOn", simple[0].star3.sprite.name);
            Assert.Equal("starOff", simple[1].star1.sprite.name);
            string[] list = Do("list").Split('\n');
            Assert.Contains(list, l => l.EndsWith("/Level2 button 2"));
            Assert.Contains(list, l => l.EndsWith("/Level3 button 3 disabled"));

            Do("load LevelsGrid");
            Wait(0.5f);
            string texts = Texts();
            Assert.Contains("Canvas/NumStars: x 3", texts.Split('\n'));
            Assert.Contains("LevelButton (00)/BestTime/Time: 01:15", texts);
            Assert.True(Button(0).star3.activeSelf);
            Assert.False(Button(1).star1.activeSelf || Button(1).BestTime.activeSelf || Button(1).locker.activeSelf);
            Assert.True(Button(2).locker.activeSelf);

            // Clicking the locker of a locked level opens the reward popup, whose star text shows
            // the three earned so far; Escape then closes it through the back stack.
            Do("click LevelButton (02)/Locker");
            Assert.True(Object.FindObjectOfType<RewardPopup>().GetComponent<PopupPanel>().isShowing);
            Assert.Contains("RewardPopup/HaveStars: 3 / 6", Texts());
            Do("key Escape");
            Wait(0.5f);
            Do("click LevelButton (01)");
            Wait(2);
            Assert.Equal("Game", Scene);
            Assert.Equal(1, LevelManager.instance.currentLevel);
        }

        [Fact]
        public void CompletingKeepsTheBestStarsOpensTheNextLevelAndStarsOpenLevelsAndAreas()
        {
            LevelManager levels = LevelManager.instance;
            Assert.True(levels.GetLevelPrefs(0).available);
            Assert.False(levels.GetLevelPrefs(1).available);
            // The second completion, with fewer stars, leaves the best at 2, while the first
            // already opened level 1.
            Complete(0, 2);
            Complete(0, 1);
            Assert.True(levels.GetLevelPrefs(0).completed);
            Assert.Equal(2, levels.GetLevelPrefs(0).stars);
            Assert.True(levels.GetLevelPrefs(1).available);
            Assert.False(levels.GetLevelPrefs(1).completed);
            Complete(0, 3);
            Assert.Equal(3, levels.GetLevelPrefs(0).stars);
            Complete(1, 3);
            Complete(5, 3);
            Complete(8, 3);
            Complete(9, 2);
            Assert.Equal(9, BaseProfile.instance.GetAreaCoins(0));
            Assert.Equal(2, BaseProfile.instance.GetAreaCoins(1));

            Open("LevelsGrid");
            Assert.False(Button(4).locker.activeSelf);
            Assert.False(Button(5).locker.activeSelf || Button(6).locker.activeSelf);
            Assert.True(Button(7).locker.activeSelf);
            // The grid's total is the sum of best stars over all completed levels: 3+3+3+3+2 = 14.
            Assert.Contains("Canvas/NumStars: x 14", Texts().Split('\n'));

            Do("load LevelsTimeMode");
            Wait(0.5f);
            var map = Object.FindObjectOfType<LevelsTimeMode>();
            // Each area's text shows the coins of the area before it against its price. Area 0's 9
            // of 10 keep area 1 locked; the one star from level 2 below brings it to 10/10 and
            // opens it, and area 2 then shows area 1's 2 against 12.
            Assert.Equal("9/10", map.areaCoinsText[1].text);
            Assert.True(map.areaLockers[1].gameObject.activeSelf);
            Complete(2, 1);
            Do("load LevelsTimeMode");
            Wait(0.5f);
            map = Object.FindObjectOfType<LevelsTimeMode>();
            Assert.Equal("10/10", map.areaCoinsText[1].text);
            Assert.False(map.areaLockers[1].gameObject.activeSelf);
            Assert.Equal("2/12", map.areaCoinsText[2].text);
        }

        [Fact]
        public void TheProfileReadsItsFirstValuesAndKeepsTheBestTime()
        {
            BaseProfile p = BaseProfile.instance;
            // On fresh prefs the first-launch flags are set and the tutorials unseen. The selected
            // tile set defaults to 2 without being written, while the level-time budget and the
            // last played level are written on first read. TutorialShown and tutorialShown are
            // separate values.
            Assert.True(p.firstLaunch && p.firstLaunchBlitz && p.firstLaunchBlitzGame && p.firstLaunchLevelsGrid && p.isClassic);
            Assert.False(p.TutorialShown || p.tutorialShown || p.removeAds || p.MultiplaerEnabled);
            Assert.Equal(2, p.selectedDice);
            Assert.False(PlayerPrefs.HasKey("selectedDice"));
            Assert.Equal(60000, p.TimeSpendForLevel);
            Assert.Equal(0, p.lastPlayedLevel);
            Assert.True(PlayerPrefs.HasKey("TimeSpendForLevel") && PlayerPrefs.HasKey("last_played_level"));
            Assert.Equal("Player", p.name);
            p.TutorialShown = true;
            Assert.False(p.tutorialShown);
            p.firstLaunch = false;
            Assert.False(p.firstLaunch);

            Assert.Equal(0, p.GetLevelTime(7));
            // The best time keeps the lowest: 42.5 then 50 stays 42.5, and 38 replaces it. A
            // stored 0.001 is not taken as a best, since 90 replaces it.
            p.SetLevelTime(7, 42.5f);
            p.SetLevelTime(7, 50);
            Assert.Equal(42.5f, p.GetLevelTime(7));
            p.SetLevelTime(7, 38);
            Assert.Equal(38, p.GetLevelTime(7));
            PlayerPrefs.SetFloat("level8time", 0.001f);
            p.SetLevelTime(8, 90);
            Assert.Equal(90, p.GetLevelTime(8));
        }

        [Fact]
        public void BackRunsTheTopActionAPopupPushesOneCloseAndTakesItOffAndTheSceneActionComesLast()
        {
            Open("LevelsGrid");
            bool ran = false;
            // A pushed action runs on ExecuteBackActionS and must be removed again; otherwise the
            // next Escape would run it instead of the scene's own action.
            Main.AddBackAction(() => ran = true);
            Main.ExecuteBackActionS();
            Assert.True(ran);
            Main.RemoveBackAction();

            PopupPanel reward = Button(2).RewardPopup.GetComponent<PopupPanel>();
            PopupPanel shop = UnityIAPShop.instance.shopPopup.panel;
            // The reward popup is opened twice and then the shop. One Escape closes only the shop
            // and the reward stays, so the last opened panel is on top.
            reward.OpenPanel();
            reward.OpenPanel();
            shop.OpenPanel();
            Do("key Escape");
            Wait(0.5f);
            Assert.False(shop.isShowing);
            Assert.True(reward.isShowing);
            shop.OpenPanel();
            // Closing the reward popup by hand takes its action off too, so the next Escape closes
            // the shop and the scene stays. Only the one after that leaves for the menu, and
            // Escape on the menu asks to quit.
            reward.ClosePanel();
            Do("key Escape");
            Wait(0.5f);
            Assert.False(shop.isShowing);
            Assert.Equal("LevelsGrid", Scene);
            Do("key Escape");
            Wait(2);
            Assert.Equal("Menu", Scene);
            Do("key Escape");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void TheFirstSceneChangeInAFrameStandsAndAnInterstitialComesAtMostEveryTwoMinutesUnlessAdsAreRemoved()
        {
            Open("LevelsSimple");
            // Of two loads in one frame the first stands, so the scene becomes LevelsTimeMode and
            // the first interstitial attempt is counted; the next load soon after adds none.
            Main.LoadSceneS("LevelsTimeMode", true);
            Main.LoadSceneS("LevelsGrid", true);
            Wait(1);
            Assert.Equal("LevelsTimeMode", Scene);
            Assert.Equal(1, Ads());
            Main.LoadSceneS("LevelsSimple", true);
            Wait(1);
            Assert.Equal("LevelsSimple", Scene);
            Assert.Equal(1, Ads());

            // 120 one-second frames pass the two-minute gap. After that, removeAds blocks the
            // attempt, and so does a load with the flag false; only the last load counts a second
            // one.
            for (int i = 0; i < 120; i++) EngineHost.Frame(1);
            BaseProfile.instance.removeAds = true;
            Main.LoadSceneS("LevelsTimeMode", true);
            Wait(1);
            Assert.Equal(1, Ads());
            BaseProfile.instance.removeAds = false;
            Main.LoadSceneS("LevelsSimple", false);
            Wait(1);
            Assert.Equal(1, Ads());
            Main.LoadSceneS("LevelsTimeMode", true);
            Wait(1);
            Assert.Equal("LevelsTimeMode", Scene);
            Assert.Equal(2, Ads());
        }
    }
}
