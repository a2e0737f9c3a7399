// Rules under the server jobs: JSON, cards by place, rating order, server date, queued score, unmapped hosts, blitz button.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using AMUtils;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Checks the rules beneath the server features, mostly by calling them directly: the server's
    /// replies through the game's JSON reader, card rewards through FinalTournamentPopup.Show,
    /// rating sorts, Date parsing through reflection, and the score and card queues. The server
    /// clock is pinned, and served records one line per request through the server's Log callback,
    /// so an empty queue means no request reached it.
    /// </summary>
    public class ServerRuleTests : GameTest
    {
        readonly ConcurrentQueue<string> served = new ConcurrentQueue<string>();

        public ServerRuleTests()
        {
            server.Now = () => new DateTime(2025, 3, 10, 22, 0, 0);
            server.Log = served.Enqueue;
        }

        /// <summary>
        /// The stamps match the pinned clock, so the day, month and all-time scores all count as
        /// current.
        /// </summary>
        GameServer.Player Seed(string device, string uid, string name, int day = 0, int month = 0, int all = 0)
        {
            return server.Players[device] = new GameServer.Player { Uid = uid, Name = name, DayScore = day, MonthScore = month, AllTimeScore = all, Day = "2025-03-10", Month = "2025-03" };
        }

        /// <summary>
        /// Runs text through the game's own two steps, AMJSONObject and then JsonParseToJsonData.
        /// </summary>
        static JsonData Parse(string json) { return JsonParseToJsonData.ParseToJsonData(new AMJSONObject(json)); }

        [Fact]
        public void TheServersJsonIsReadIntoJsonData()
        {
            var form = new Dictionary<string, string> { ["DEVICE_ID"] = "d1", ["COUNT_SCORE"] = "40", ["TIME_SPENDED"] = "5" };
            // Login for an unknown device answers that it does not exist, yet still creates the
            // record read on the next line, with uid 1.
            Assert.False(Parse(server.Handle("/Get_LoginRequest", form)).EXIST);
            GameServer.Player p = server.Players["d1"];
            (p.Name, p.Tiles, p.Cards) = ("Ann Lee", 4, new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            // A daily score of 40 sets the day, month and all-time scores alike, with time 5.
            server.Handle("/Set_DailyScore", form);
            JsonData login = Parse(server.Handle("/Get_LoginRequest", form));
            Assert.Equal(("1", "Ann Lee", 4, "1.0.0", true), (login.UID, WWW.UnEscapeURL(login.NAME), login.TILES, login.VERSION, login.EXIST));
            Assert.Equal(p.Cards, login.CARDS);
            GameServer.Player yesterday = Seed("d2", "2", "Bo Bo", 7);
            (yesterday.Day, yesterday.DayTime) = ("2025-03-09", 9);
            string[] rows = server.Handle("/Get_AllUsersScore", form).Split(' ');
            Assert.Equal(2, rows.Length);
            JsonData row = Parse(rows[0]);
            Assert.Equal((40, 5, 40, 40, null), (row.COUNT_SCORE, row.TIME_SPENDED, row.COUNT_SCORE_MONTH, row.COUNT_SCORE_ALLTIME, row.CARDS));
            row = Parse(rows[1]);
            // A player stamped with the day before shows 0 for today, and its 7 and 9 as the
            // previous score and time.
            Assert.Equal((0, 7, 9), (row.COUNT_SCORE, row.PREW_SCORE, row.PREW_TIME_SPENDED));
            Assert.False(Parse(server.Handle("/Get_DailyActivity", form)).ALREADY_ENTRY);
            // Numbers read as ints drop their fraction toward zero, so 3.9 gives 3 and -1.5 gives
            // -1. A string where a number or flag is expected throws.
            Assert.Equal(new[] { 3, -1 }, Parse("{\"CARDS\":[3.9,-1.5]}").CARDS);
            Assert.Throws<FormatException>(() => Parse("{\"TILES\":\"x\"}"));
            Assert.Throws<FormatException>(() => Parse("{\"ALREADY_ENTRY\":\"yes\"}"));
        }

        [Fact]
        public void TournamentPlacesOneToFiveGiveFewerCardsEachAndOthersNone()
        {
            // With AlreadyEntry set, the start shows no ended-day popup, so each place below
            // starts from zero cards.
            Seed(BaseProfile.deviceID, "1", "Me", 300).AlreadyEntry = true;
            TutorialSeen();
            StartGame();
            FinalTournamentPopup final = PopUpController.inst.FinalTournamentPanel;
            PopupPanel panel = final.GetComponent<PopupPanel>();
            Assert.False(panel.isShowing);
            Assert.Equal(0, CollectionPopup.nCards.Sum());
            // Maps each place to its card range. Places 0 and 6 give no cards and no popup; each
            // of 1 to 5 opens it with its own range.
            var won = new Dictionary<int, (int, int)> { [0] = (0, 0), [1] = (10, 15), [2] = (8, 9), [3] = (6, 7), [4] = (4, 5), [5] = (1, 3), [6] = (0, 0) };
            foreach (var (place, (min, max)) in won)
            {
                int before = CollectionPopup.nCards.Sum();
                final.Show(place, 100);
                Assert.Equal(min > 0, panel.isShowing);
                Assert.InRange(CollectionPopup.nCards.Sum() - before, min, max);
                // Escape closes the popup, so the next Show starts from a hidden panel.
                if (panel.isShowing) Do("key Escape");
                Wait(1);
            }
            Assert.Equal(CollectionPopup.nCards, server.Players[BaseProfile.deviceID].Cards);
        }

        [Fact]
        public void RatingSortsByDayMonthOrAllTimeAndShowsAtMostFifty()
        {
            // Seeds 52 players. Day score 100+i puts i=51, named Pz1, on top with 151. Month score
            // is 5 for even i and 4 for odd. All-time is 1000-i. Name letters repeat every 26.
            for (int i = 0; i < 52; i++) Seed("p" + i, "u" + i, "P" + (char)('a' + i % 26) + i / 26, 100 + i, 5 - i % 2, 1000 - i);
            Seed(BaseProfile.deviceID, "me", "Me", 1, 9, 999);
            TutorialSeen();
            StartGame();
            Do("click BlitzButton");
            Wait(3);
            Do("click RatingButton");
            var rating = Object.FindObjectOfType<RatingPopup>();
            Func<string[]> rows = () => rating.content.GetComponentsInChildren<RatingScrollElement>().Select(r => r.name.text + " " + r.score.text).ToArray();
            // 53 players in all, cut to 50 rows.
            Assert.Equal(50, rows().Length);
            Assert.Equal(new[] { "Pz1 151", "Py1 150" }, rows().Take(2));
            Do("click MonthButton");
            // The own month score of 9 leads, then the equal scores of 5 in name order: Pa0, Pa1,
            // Pc0.
            Assert.Equal(new[] { "Me 9", "Pa0 5", "Pa1 5", "Pc0 5" }, rows().Take(4));
            Assert.Equal(("1", "9"), (rating.imgRating[0].GetComponentInChildren<UnityEngine.UI.Text>().text, rating.txtScore.text));
            Do("click AllTimeButton");
            // At 999 the own row and Pb0 tie, and they come out in name order too.
            Assert.Equal(new[] { "Pa0 1000", "Me 999", "Pb0 999" }, rows().Take(3));
        }

        [Fact]
        public void TheServersMonthCountsFromZeroAndTheDateTicksOnIntoTheNextYear()
        {
            var date = new GameObject("Date").AddComponent<Date>();
            // The month field 11 is read as the twelfth month.
            typeof(Date).GetMethod("Parse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(date, new object[] { "{\"DateTime\":\"31:11:2024-23:59:59\"}" });
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 59), date.t);
            // After 1.5 seconds the clock has moved by whole seconds only, landing exactly on
            // midnight and carrying into the next day, month and year.
            Wait(1.5f);
            Assert.Equal(new DateTime(2025, 1, 1), date.t);
        }

        [Fact]
        public void AQueuedScoreRefusedByTheServerIsResentUntilTaken()
        {
            PlayerPrefsX.SetIntArray("score_list", new[] { 150 });
            PlayerPrefsX.SetIntArray("time_list", new[] { 3000 });
            TutorialSeen();
            StartGame();
            // The queued score is sent before login registers the device and is refused. It is
            // sent again once the player exists, which leaves the queue empty.
            Assert.Contains("/Set_DailyScore -> error: unknown player", served);
            Assert.Equal((150, 3000), (server.Players[BaseProfile.deviceID].DayScore, server.Players[BaseProfile.deviceID].DayTime));
            Assert.Empty(PlayerPrefsX.GetIntArray("score_list"));
        }

        [Fact]
        public void AnUnmappedServerIsNeverContactedAndTheQueuedCardsWaitForIt()
        {
            // stub is the server's local address, taken from the mapping.
            string hosts = Environment.GetEnvironmentVariable("STANDIN_HOSTS"), stub = hosts.Split('=', ',')[1];
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", "8.8.8.8=127.0.0.1");
            PlayerPrefsX.SetIntArray("cards_mass", new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            TutorialSeen();
            StartGame();
            Assert.Equal("Menu", Scene);
            // The trophy start logs more than twice while the server cannot be reached.
            Assert.True(log.Count(l => l.StartsWith("IEStartTrophy")) > 2);
            // Even the server's own address fails once its name is unmapped, and no request
            // reaches it.
            Assert.NotNull(new WWW("http://" + stub + "/Get_Date", new WWWForm()).error);
            Assert.Empty(served);
            Assert.Empty(server.Players);
            // Queued cards are loaded locally and reach the server only after the mapping is
            // restored.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, CollectionPopup.nCards);
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", hosts);
            Wait(5);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, server.Players[BaseProfile.deviceID].Cards);
        }

        [Theory]
        [InlineData("2.0.0", true, "BadVersionPopup")]
        [InlineData("1.0.0", false, "NoInternetPopup")]
        public void TheBlitzButtonRefusesAnotherServerVersionOrNoServer(string version, bool mapped, string popup)
        {
            // Another server version shows the bad-version popup, and an unmapped server shows the
            // no-internet popup; either way the game stays on the menu.
            server.Version = version;
            if (!mapped) Environment.SetEnvironmentVariable("STANDIN_HOSTS", "8.8.8.8=127.0.0.1");
            TutorialSeen();
            StartGame();
            Do("click BlitzButton");
            Wait(3);
            Assert.Equal("Menu", Scene);
            Assert.True(GameObject.Find(popup).GetComponent<PopupPanel>().isShowing);
        }
    }
}
