// Through the host: sound, achievements, wheel, shop, ads, analytics, tutorials.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test runs the game from start through text commands and checks prefs, on-screen text
    /// and the log.
    /// </summary>
    public class FeatureJobTests : GameTest
    {
        /// <summary>
        /// Opens level 00 in classic mode from the menu and asserts that the Game scene is loaded.
        /// </summary>
        void OpenLevel()
        {
            TutorialSeen();
            StartGame(5);
            Do("click ClassicButton");
            Wait(2);
            Do("click LevelButton (00)");
            Wait(2);
            Assert.Equal("Game", Scene);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this throws when the panel is inactive
        /// or absent.
        /// </summary>
        static PopupPanel Panel(string name) { return GameObject.Find(name).GetComponent<PopupPanel>(); }
        /// <summary>
        /// Counts exact matches, so asserting 1 also fails when the line is logged twice.
        /// </summary>
        int Logged(string line) { return log.Count(l => l == line); }

        /// <summary>
        /// StandInStore.Pays is reached through the type, so it is reset before teardown to keep a
        /// paid purchase from carrying into the next test.
        /// </summary>
        public override void Dispose()
        {
            StandInStore.Pays = false;
            base.Dispose();
        }

        [Fact]
        public void SoundPanelSlidersSetAndKeepVolumesWhileTheMusicFades()
        {
            TutorialSeen();
            StartGame(5);
            // Music is already playing after start, with one of two clips.
            AudioSource music = NTMusic.instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Contains(music.clip.name, new[] { "Music1", "Music2" });
            Do("click SettingsButton");
            Wait(1);
            Assert.True(Panel("SoundPanel").isShowing);
            // The sound slider is stored as SoundVolume. With the panel open, the music plays at
            // 0.3 of its slider, so 0.8 × 0.3 = 0.24.
            Do("set SoundSlider 0.25");
            Do("set MusicSlider 0.8");
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundVolume"));
            Assert.Equal(0.8f * 0.3f, music.volume, 3);
            // The music button stores 0, then 1 rather than the slider's 0.8.
            Do("click MusicButton");
            Wait(1);
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
            Do("click MusicButton");
            Wait(1);
            Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
            Do("click SoundPanel/CloseButton");
            Wait(1);
            // After the panel closes, the music is back at full volume 1.
            Assert.Equal(1f, music.volume, 3);
            // Opening the shop stops the music, and Escape starts it again.
            Do("click ShopButton");
            Assert.False(music.isPlaying);
            Do("key Escape");
            Assert.True(music.isPlaying);
            // After leaving for Mode and coming back, the settings still list the sound slider at
            // 0.25.
            Do("click ModeButton");
            Wait(2);
            Do("key Escape");
            Wait(2);
            Do("click SettingsButton");
            Assert.Contains("SoundSlider slider 0.25", Do("list"));
        }

        [Fact]
        public void AReachedAchievementGivesItsGiftAtOncePopsUpByNameAndIsListedChecked()
        {
            // With BonusUsed at 49, the next bonus use makes 50, which unlocks Hint of the Moon
            // Rabbit; 50 of 250 is the 20% shown on the next row.
            PlayerPrefs.SetInt("BonusUsed", 49);
            PlayerPrefs.SetString("Achivements", "1 " + string.Concat(Enumerable.Repeat("0 ", 39)));  // saved when there were 40
            OpenLevel();
            int hints = PlayerPrefs.GetInt("bonusLeft0");
            Do("click PairButton");
            Wait(1);
            // The Pair click unlocks it at once: its popup shows by name and its gift adds one
            // hint.
            Assert.Contains("AchievementPopup/Name: Hint of the Moon Rabbit", Texts());
            Assert.Equal(hints + 1, PlayerPrefs.GetInt("bonusLeft0"));
            // Spending a hint takes the count back down, and the label follows.
            Do("click HintButton");
            Wait(1);
            Assert.Equal(hints, PlayerPrefs.GetInt("bonusLeft0"));
            Assert.Contains("HintButton/Count/Text: " + hints + "\n", Texts());
            // Flag 26 is set and flag 0 is kept, although the saved string held only 40 flags.
            Assert.Equal("1", BaseProfile.instance.Achivements.Split(' ')[26]);
            Assert.Equal("1", BaseProfile.instance.Achivements.Split(' ')[0]);
            Do("click OpenButton");
            Wait(1);
            // Only active rows count, and 46 are listed.
            var rows = Object.FindObjectsOfType<acivmentContent>().Where(r => r.gameObject.activeSelf).ToList();
            Assert.Equal(46, rows.Count);
            acivmentContent got = rows.Single(r => r.name.text == "Hint of the Moon Rabbit"), next = rows.Single(r => r.name.text == "Treaty with Kitsune");
            Assert.True(got.imgCheck.activeSelf);
            Assert.Equal("100%", got.textSliderProgress.text);
            Assert.False(next.imgCheck.activeSelf);
            Assert.Equal("20%", next.textSliderProgress.text);
            Assert.Equal("Use 250 bonuses", next.discription.text);
            // A leftward drag from 650,600 closes the achievement panel.
            Do("drag 650,600 -620 0");
            Wait(1);
            Assert.False(PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().isShowing);
        }

        [Fact]
        public void TheWheelSpunByDragOrButtonStopsAndItsPrizeReachesTheBonusCounts()
        {
            OpenLevel();
            // Sums all four bonus counts so that a prize is measured as the rise of the total.
            int Total() { return Enumerable.Range(0, 4).Sum(i => PlayerPrefs.GetInt("bonusLeft" + i)); }
            int before = Total();
            Do("click WheelButton");
            Wait(1);
            GashaWheel wheel = Object.FindObjectOfType<GashaWheel>();
            // With the angle preset to 100, a 30-unit vertical drag leaves it between 90 and 110.
            wheel.wheelAngle = 100;  // where an earlier spin stopped
            Do("drag Wheel 0 30");
            Assert.InRange(wheel.wheelAngle, 90, 110);
            // A 720-unit sideways drag spins the wheel and logs exactly one swipe event.
            Do("drag Wheel 720 0");
            Assert.Equal(1, Logged("analytics: Custom(SwipeWheel, wheel=swipe)"));
            // The prize popup is still closed 2 s in but open 12 s in, and by then the total has
            // risen by 1 to 4.
            Wait(2);
            Assert.False(wheel.bonusPopup.isShowing);
            Wait(10);
            Assert.True(wheel.bonusPopup.isShowing);
            Assert.InRange(Total() - before, 1, 4);
            string counts = Texts();
            // Each button's label equals its saved count after the prize.
            for (int i = 0; i < 4; i++)
                Assert.Contains(new[] { "Hint", "Pair", "Undo", "Shuffle" }[i] + "Button/Count/Text: " + PlayerPrefs.GetInt("bonusLeft" + i), counts);
            before = Total();
            // The spin button also yields a prize of 1 to 4.
            Do("click SpinButton");
            Wait(15);
            Assert.InRange(Total() - before, 1, 4);
            // A further spin, by button or by drag, leaves the angle where it stopped.
            float angle = wheel.wheelAngle;
            Do("click SpinButton");
            Do("drag Wheel 720 0");
            Wait(1);
            Assert.Equal(angle, wheel.wheelAngle);
        }

        [Fact]
        public void AnUnpaidPurchaseFailsAndIsReportedAPaidOneIsCredited()
        {
            // StandInStore.Pays is not set yet, so the first purchase fails.
            TutorialSeen();
            StartGame(5);
            Do("click ShopButton");
            Wait(1);
            Assert.Contains("Buy1/Price: $0.99", Texts());
            Do("click Buy1");
            Wait(1);
            // The failure is logged once by billing and once by analytics, the progress popup is
            // closed, and no hint count is written.
            Assert.Equal(1, Logged("billing: bonus_hint_10 not paid"));
            Assert.False(UnityIAPShop.instance.purchaseProgress.isShowing);
            Assert.Equal(1, Logged("analytics: InappPurchaseFailed(bonus_hint_10)"));
            Assert.False(PlayerPrefs.HasKey("bonusLeft0"));
            // With Pays set, the 15-of-each pack takes each count from the default 1 to 16.
            StandInStore.Pays = true;
            Do("click Buy5");
            Wait(1);
            Assert.Equal(1, Logged("analytics: InappPurchaseCompleted(bonus_all_15)"));
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(16, PlayerPrefs.GetInt("bonusLeft" + i)));
            // Remove-ads shows its price, and buying it sets removeAds on the profile.
            Do("click RemoveAdsButton");
            Wait(1);
            Assert.Contains("RemoveAdsPopup/Price: $0.99", Texts());
            Do("click BuyButton");
            Wait(1);
            Assert.True(BaseProfile.instance.removeAds);
        }

        [Fact]
        public void InterstitialsComeAtMostEveryTwoMinutesAndAdsPauseTheGame()
        {
            TutorialSeen();
            StartGame(5);
            // Each scene change that may show an interstitial logs this line once when none is
            // available.
            const string ad = "ads: no interstitial to show";
            Do("click ModeButton");
            Wait(2);
            Assert.Equal("Mode", Scene);
            // The first change logs it, and going straight back to Menu does not.
            Assert.Equal(1, Logged(ad));
            Do("key Escape");
            Wait(2);
            Assert.Equal("Menu", Scene);
            Assert.Equal(1, Logged(ad));
            // After 120 s, removeAds stops the attempt; clearing it again lets the next change log
            // the second line.
            Wait(120);
            BaseProfile.instance.removeAds = true;
            Do("click ModeButton");
            Wait(2);
            Assert.Equal(1, Logged(ad));
            BaseProfile.instance.removeAds = false;
            Do("key Escape");
            Wait(2);
            Assert.Equal(2, Logged(ad));
            Do("click ClassicButton");
            Wait(2);
            Do("click LevelButton (00)");
            Wait(2);
            // A banner click pauses the level with time scale 0, and after Escape an interstitial
            // impression pauses it again.
            AMEvents.Ad.Banner.Click();
            Assert.True(Board.pausePopup.isShowing);
            Assert.Equal(0, Time.timeScale);
            Do("key Escape");
            Wait(1);
            Assert.False(Board.pausePopup.isShowing);
            AMEvents.Ad.Interstitial.Impression();
            Assert.True(Board.pausePopup.isShowing);
        }

        [Fact]
        public void GameEventsReachTheAnalyticsStandIn()
        {
            TutorialSeen();
            StartGame(5);
            Do("click ShopButton");
            Do("key Escape");
            // Each event must appear exactly once: the shop click, a dice tap, the classic level
            // start, a hint click and the win.
            Assert.Equal(1, Logged("analytics: InappShopButtonClick()"));
            Do("click BlitzButton");
            Wait(3);
            Assert.Equal("Blitz", Scene);
            Do("click dice1");
            Assert.Equal(1, Logged("analytics: Custom(TapDice, NumberDice=1)"));
            Do("key Escape");
            Wait(2);
            Do("click ClassicButton");
            Wait(2);
            Do("click LevelButton (00)");
            Wait(2);
            Assert.Equal(1, Logged("analytics: StartLevel(Game/lvl0, classic)"));
            Do("click HintButton");
            Assert.Equal(1, Logged("analytics: ButtonClick(Hint Bonus)"));
            ClearBoard();
            Assert.Equal(1, Logged("analytics: LevelWin(Game/lvl0, classic)"));
            Do("click FinishPopup/MenuButton");
            Wait(3);
            Do("key Escape");
            Wait(3);
            // The blitz win is logged for the same level name with mode blitz.
            Do("click BlitzButton");
            Wait(3);
            Do("click PlayButton");
            Wait(3);
            ClearBoard();
            Assert.Equal(1, Logged("analytics: LevelWin(Game/lvl0, blitz)"));
        }

        [Fact]
        public void TheFirstLaunchTutorialLeadsByArrowThenTheFirstBlitzVisitShowsItsOwn()
        {
            // Seed 4 and a start without TutorialSeen launch the first-run tutorial with the score
            // hidden.
            Random.InitState(4);
            StartGame(7);
            MajongGame g = Board;
            Assert.True(g.tutorialPlaying);
            Assert.False(g.scoreText.transform.parent.gameObject.activeSelf);
            // In each of two steps, exactly one tile is clickable and the arrow shows.
            for (int step = 0; step < 2; step++)
            {
                var open = g.tiles.Where(t => t.tileButton.interactable).ToList();
                Assert.True(g.arrow.gameObject.activeSelf);
                Assert.Single(open);
                Click(open[0].tileButton.gameObject);
                Wait(1);
            }
            // Then the done panel opens with every tile free.
            Assert.True(Panel("TutorialDone").isShowing);
            Assert.True(g.tiles.All(t => t.tileButton.interactable && g.CanSelect(t))); // every tile free: any order clears
            Do("click TutorialDone/CloseButton");
            ClearBoard(dealOrder: false);
            // The finish shows the tutorial line instead of the classic grid entry, and going to
            // the menu sets TutorialShown.
            string finish = Texts();
            Assert.Contains("Grid/Tutorial/Text: Tutorial complete", finish);
            Assert.DoesNotContain("Grid/Classic", finish);
            Do("click FinishPopup/MenuButton");
            Wait(3);
            Assert.Equal("Menu", Scene);
            Assert.True(BaseProfile.instance.TutorialShown);
            // The first blitz visit shows its own tutorial, and Play opens the blitz tutorial
            // panel with the score shown.
            Do("click BlitzButton");
            Wait(3);
            Assert.True(GameObject.Find("Tutorial").activeSelf);
            Do("click OkButton");
            Do("click PlayButton");
            Wait(3);
            Assert.True(Panel("TutorialBlitz").isShowing);
            Assert.True(Board.scoreText.transform.parent.gameObject.activeSelf);
        }

        [Fact]
        public void StagedTutorialPopupsShowInTurnAndOnlyOnce()
        {
            host.Start();
            Do("load Widgets");
            Wait(1);
            // Stage 1 shows first while stage 2 cannot be found yet; closing stage 1 shows stage
            // 2.
            Assert.True(Panel("TutorialStage1").isShowing);
            Assert.Null(GameObject.Find("TutorialStage2"));
            Do("click TutorialStage1/CloseButton");
            Wait(1);
            Assert.True(Panel("TutorialStage2").isShowing);
            // Loading the scene again does not bring stage 1 back.
            Do("load Widgets");
            Wait(1);
            Assert.Null(GameObject.Find("TutorialStage1"));
        }
    }
}
