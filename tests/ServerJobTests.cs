// Server login, mode choice, blitz play, blitz screen, rating, collection and tile sets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays the server-backed features end to end, with the test server's clock pinned to Day and
    /// its player table seeded by device id before the game starts. ToBlitz is the usual entry:
    /// tutorial seen, start, then the Blitz button. Unplug drops the game server from the host
    /// mapping so every request to it fails; putting hosts back lets queued work go through. Me
    /// reads the record the server holds for this device, so it throws until that device has logged
    /// in or been seeded.
    /// </summary>
    public class ServerJobTests : GameTest
    {
        /// <summary>
        /// Two hours before the server's midnight, so the blitz countdown reads just under two
        /// hours.
        /// </summary>
        static readonly DateTime Day = new DateTime(2025, 3, 10, 22, 0, 0);
        /// <summary>
        /// The mapping the base constructor set, kept so a test can restore it after Unplug.
        /// </summary>
        readonly string hosts;

        public ServerJobTests()
        {
            server.Now = () => Day;
            hosts = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
        }

        GameServer.Player Seed(string device, string uid, string name, int day = 0)
        {
            // The day and month stamps match Day, so the day score counts as today's; a test that
            // stamps an earlier day makes it the ended day's score.
            return server.Players[device] = new GameServer.Player { Uid = uid, Name = name, DayScore = day, Day = "2025-03-10", Month = "2025-03" };
        }

        GameServer.Player Me { get { return server.Players[BaseProfile.deviceID]; } }

        void ToBlitz()
        {
            TutorialSeen();
            StartGame();
            Do("click BlitzButton");
            Wait(3);
            Assert.Equal("Blitz", Scene);
        }

        static void Unplug() { Environment.SetEnvironmentVariable("STANDIN_HOSTS", "8.8.8.8=127.0.0.1"); }

        [Fact]
        public void LoginTakesThePlayerAndDateAndTheEndedDaysPlaceGivesCardsOnce()
        {
            // Both players' scores belong to the ended day, so on login this player is second, 300
            // against 500, and is shown that place once.
            GameServer.Player me = Seed(BaseProfile.deviceID, "7", "Ann Lee", 300);
            Seed("b", "8", "Bob", 500);
            foreach (GameServer.Player p in server.Players.Values) p.Day = "2025-03-09";
            me.Tiles = 3;
            // One card is held already and place 2 adds 8 or 9, so the total lands between 9 and
            // 10; the server's copy must match.
            me.Cards = new[] { 1, 0, 0, 0, 0, 0, 0, 0 };
            TutorialSeen();
            StartGame();
            Wait(3);
            Assert.Equal(("7", "Ann Lee", 3, "1.0.0"), (BaseProfile.instance.uid, BaseProfile.instance.name, BaseProfile.instance.numOpenDice, BaseProfile.SERVER_VERSION));
            Assert.InRange(Date.inst.t, Day, Day.AddSeconds(20));
            FinalTournamentPopup final = PopUpController.inst.FinalTournamentPanel;
            Assert.True(final.GetComponent<PopupPanel>().isShowing);
            Assert.Equal(("2", "Score: 300"), (final.placeText.text, final.ScoreText.text));
            Assert.InRange(CollectionPopup.nCards.Sum(), 9, 10);
            Assert.Equal(CollectionPopup.nCards, me.Cards);
            // AlreadyEntry, set on the server, is what keeps the relaunch below from showing the
            // popup again.
            Assert.True(me.AlreadyEntry);
            Do("click CompleteButton");
            PopupPanel bonus = PopUpController.inst.BonusPanel.GetComponent<PopupPanel>();
            Assert.True(bonus.isShowing);
            Wait(4);
            Assert.False(bonus.isShowing);
            Relaunch();
            Wait(3);
            Assert.False(PopUpController.inst.FinalTournamentPanel.GetComponent<PopupPanel>().isShowing);
        }

        [Fact]
        public void APlayerInABlitzGameAtTheServersMidnightSeesTheEndedDaysPlace()
        {
            // The server clock follows game time from 30 seconds before midnight. StartGame's 10
            // seconds and the two 3-second waits stay short of it; the next 20 seconds cross it.
            DateTime night = new DateTime(2025, 3, 10, 23, 59, 30);
            server.Now = () => night.AddSeconds(Time.unscaledTime);
            Seed(BaseProfile.deviceID, "1", "Me", 500);
            Seed("b", "2", "Bob", 300);
            ToBlitz();
            Do("click PlayButton");
            Wait(3);
            PopupPanel final = PopUpController.inst.FinalTournamentPanel.GetComponent<PopupPanel>();
            Assert.False(final.isShowing);
            Wait(20);
            Assert.True(final.isShowing);
            // With 500 against 300, this player takes place 1.
            Assert.Equal("1", PopUpController.inst.FinalTournamentPanel.placeText.text);
        }

        [Fact]
        public void BlitzFetchesTheDailyLevelAndTheModeToggleOpensTimeMode()
        {
            ToBlitz();
            Assert.False(BaseProfile.instance.isClassic);
            // Entering blitz switches to time mode and fetches the level the server names for the
            // day.
            Assert.Equal(server.DailyLevelId(Day), BaseProfile.instance.IdTournamentLvl);
            Do("key Escape");
            Wait(3);
            Assert.Equal("Menu", Scene);
            Do("click ModeButton");
            Wait(3);
            Assert.Equal("Mode", Scene);
            // Each mode toggle sets isClassic and opens that mode's level screen.
            Do("click ClassicToggle");
            Wait(3);
            Assert.Equal(("LevelsGrid", true), (Scene, BaseProfile.instance.isClassic));
            Do("key Escape");
            Wait(3);
            Do("click ModeButton");
            Wait(3);
            Do("click TimeModeToggle");
            Wait(3);
            Assert.Equal(("LevelsTimeMode", false), (Scene, BaseProfile.instance.isClassic));
        }

        [Fact]
        public void BlitzScoreFollowsTheMultiplierAndIsResentUntilTheServerTakesIt()
        {
            PlayerPrefs.SetInt("score", 100);
            ToBlitz();
            Do("click PlayButton");
            Wait(3);
            Assert.True(Board.slider.gameObject.activeInHierarchy);
            ClearPair();
            ClearPair();
            // Each pair scores 2 times the multiplier, which rises by one per pair: 2 at x1, then
            // 4 at x2, leaving x3 on the label.
            Assert.Equal(2 + 4, Board.score);
            Multi label = Object.FindObjectOfType<Multi>();
            Assert.Equal(("x3", true), (label.multiplier.text, label.particles.gameObject.activeSelf));
            // 80 idle seconds drop the multiplier back to x1.
            Wait(80);
            Assert.Equal((1, "x1"), (Board.multiplier, label.multiplier.text));
            // Offline, the finished score is queued in score_list and the server's day score stays
            // 0. The best score of 100 set before stays, since 12 is lower.
            Unplug();
            while (ClearPair()) { }
            Wait(2);
            Assert.True(Board.finishPopup.isShowing);
            Assert.Contains("Blitz/Score: 12", Texts());
            Assert.Contains("BestScore: 100", Texts());
            Assert.Equal(new[] { 12 }, PlayerPrefsX.GetIntArray("score_list"));
            Assert.Equal(0, Me.DayScore);
            // Restoring the mapping lets the queued score go through within three seconds, after
            // which the queue is empty.
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", hosts);
            Wait(3);
            Assert.Equal(12, Me.DayScore);
            Assert.Empty(PlayerPrefsX.GetIntArray("score_list"));
        }

        [Fact]
        public void BlitzScreenShowsPreviewCountdownAndNameAndTheTutorialOnce()
        {
            ToBlitz();
            // The preview holds eight faces of the default tile set 2.
            var faces = Object.FindObjectOfType<GetPreview>().container.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<Image>().sprite.name).ToList();
            Assert.Equal(8, faces.Count);
            Assert.All(faces, f => Assert.StartsWith("set2_", f));
            string texts = Texts();
            Assert.Contains("Canvas/Score: Tournament of the day: The Turtle", texts);
            // Only a prefix is checked, as the last seconds depend on the time passed since the
            // date was fetched.
            Assert.Contains("Canvas/Countdown: Next level in 01:59:5", texts);
            Assert.True(GameObject.Find("Tutorial").activeSelf);
            // Al is refused and the field shows the stored name again; Alice is taken and reaches
            // the server.
            Do("type NameInput Al");
            Assert.Equal("Player", Object.FindObjectOfType<NameField>().input.text);
            Do("type NameInput Alice");
            Assert.Equal("Alice", Me.Name);
            Do("key Escape");
            Wait(3);
            Do("click BlitzButton");
            Wait(3);
            // The tutorial shows only on the first visit.
            Assert.Null(GameObject.Find("Tutorial"));
            Assert.Contains("Canvas/NameButton/Name: Alice", Texts());
        }

        [Fact]
        public void RatingHighlightsTheOwnRowAndAServerErrorOpensNoConnection()
        {
            Seed("a", "1", "Ann", 500);
            Seed(BaseProfile.deviceID, "2", "Me", 300);
            Seed("c", "3", "Cid", 100);
            Seed("d", "4", "Dan");
            ToBlitz();
            Do("click RatingButton");
            var rating = Object.FindObjectOfType<RatingPopup>();
            Assert.True(rating.panel.isShowing);
            var rows = rating.content.GetComponentsInChildren<RatingScrollElement>().Select(r => r.name.text + " " + r.score.text + (r.pad.enabled ? " *" : ""));
            // Rows follow day score, the own row is marked by its pad, and the player seeded with
            // no day score is not listed.
            Assert.Equal(new[] { "Ann 500", "Me 300 *", "Cid 100" }, rows);
            Assert.Equal(("2", "300"), (rating.imgRating[1].GetComponentInChildren<Text>().text, rating.txtScore.text));
            // The no-connection popup is reached by its position under the UnityIAP object.
            PopupPanel noConnection = GameObject.Find("UnityIAP").transform.GetChild(5).GetComponent<PopupPanel>();
            Do("key Escape");
            Unplug();
            // After unplugging, the open blitz screen shows the popup within six seconds; once
            // dismissed, the rating button reopens it at once.
            for (int i = 0; i < 60 && !noConnection.isShowing; i++) Wait(0.1f);
            Do("click NoConnectionPopup/MenuButton");
            Assert.False(noConnection.isShowing);
            Do("click RatingButton");
            Assert.True(noConnection.isShowing);
        }

        [Fact]
        public void CollectionCardsOpenTheNextTileSetAndTheBlitzPreviewShowsEachOpenSet()
        {
            // Four sets are open, with two of each of the eight cards set just below.
            GameServer.Player me = Seed(BaseProfile.deviceID, "1", "Me");
            (me.Tiles, me.Cards) = (4, Enumerable.Repeat(2, 8).ToArray());
            TutorialSeen();
            StartGame();
            Do("click CollectionButton");
            Assert.Equal(Enumerable.Repeat("2", 8), PopUpController.inst.CollectionPanel.cards.Select(c => c.num.text));
            Do("click CollectionPopup/InfoButton");
            Wait(1);
            Assert.True(PopUpController.inst.DicePanel.isShowing);
            Assert.True(PopUpController.inst.DicePanel.maskTutor.activeSelf);
            // Getting the next set spends one of each card: five sets are open both locally and on
            // the server, with one card of each left.
            Do("click GetButton");
            Wait(0.5f);
            Assert.Equal((5, 5), (BaseProfile.instance.numOpenDice, Me.Tiles));
            Assert.Equal(Enumerable.Repeat(1, 8), Me.Cards);
            Assert.True(GameObject.Find("GetDiceAnim").activeSelf);
            Do("click GetDiceAnim/OkButton");
            Assert.Null(GameObject.Find("GetDiceAnim"));
            Do("click BlitzButton");
            Wait(3);
            // Each open set, 1 through 5, can be chosen in blitz and fills the preview with its
            // own faces.
            for (int set = 1; set <= 5; set++)
            {
                Do("click dice" + set);
                Assert.Equal(set, BaseProfile.instance.selectedDice);
                Assert.All(Object.FindObjectOfType<GetPreview>().container.Cast<Transform>(), t => Assert.StartsWith("set" + set + "_", t.GetChild(0).GetComponent<Image>().sprite.name));
            }
        }
    }
}
