// Out of moves, bonuses, pause and the board rules: free tiles, matching pairs, every level dealt clearable.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the host through Open or a GameTest helper, then works through the
    /// inherited helpers Do, Wait, Click and Texts and through the board's own members.
    /// </summary>
    public class BoardTests : GameTest
    {
        /// <summary>
        /// The level is set before the Game scene loads, and the load must reply with no text. The
        /// default 1.5 s wait lets the deal finish, while callers that only read positions pass
        /// 0.2.
        /// </summary>
        void Play(int level, float wait = 1.5f)
        {
            LevelManager.instance.currentLevel = level;
            Assert.Equal("", Do("load Game"));
            Wait(wait);
        }

        /// <summary>
        /// Seeding Random with 7 before host.Start makes every run draw the same deals, so the
        /// deals repeat from run to run.
        /// </summary>
        void Open()
        {
            TutorialSeen();
            Random.InitState(7);
            host.Start();
        }

        /// <summary>
        /// Newest tile first by instance ID. The tests treat each consecutive pair of this list as
        /// a matching pair that can be taken in turn, which the every-level test checks level by
        /// level.
        /// </summary>
        static List<TileScript> FillOrder() { return Board.tiles.OrderByDescending(t => t.GetInstanceID()).ToList(); }

        /// <summary>
        /// Sorting the row,column,layer:type entries makes the string independent of list order, so
        /// equal strings mean the same tiles in the same places, which is how undo and replay are
        /// checked.
        /// </summary>
        static string Layout() { return string.Join(" ", Board.tiles.Select(t => t.r + "," + t.c + "," + t.l + ":" + t.t).OrderBy(s => s)); }

        /// <summary>
        /// The two clicks have no wait between them, and a removal shows at once, as the 22-tile
        /// count after one Take confirms.
        /// </summary>
        void Take(TileScript a, TileScript b)
        {
            Click(a.tileButton.gameObject);
            Click(b.tileButton.gameObject);
        }

        /// <summary>
        /// Single throws unless exactly one text line holds this button's count; the part after ':
        /// ' is returned, so 'HintButton/Count/Text: 1' gives '1'.
        /// </summary>
        string Shown(string bonus) { return Texts().Split('\n').Single(l => l.Contains(bonus + "Button/Count/Text: ")).Split(": ")[1]; }

        /// <summary>
        /// Takes the fill-order pairs from first to last, which needs an even tile count because a
        /// lone last chunk has no pair[1]; the 2 s wait lets the finish popup open before its win
        /// text is checked.
        /// </summary>
        void ClearAll()
        {
            foreach (var pair in FillOrder().Chunk(2)) Take(pair[0], pair[1]);
            Wait(2);
            Assert.True(Board.finishPopup.GetComponent<StarFinishPopup>().winText.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// After level 2 is dealt, every tile past the first pair gets its own type 0, 1, 2, … in
        /// fill order, so taking the first pair is expected to leave no move; the short wait lets
        /// the no-moves panel appear.
        /// </summary>
        void TakeTheLastMove()
        {
            Play(2);
            var deal = FillOrder();
            for (int i = 2; i < deal.Count; i++) deal[i].t = i - 2;
            Take(deal[0], deal[1]);
            Wait(0.2f);
        }

        [Fact]
        public void OnlyTilesWithNothingOnTopAndOneSideOpenAreFreeAndSeasonsAndFlowersMatchInTheirGroup()
        {
            Open();
            Play(1, 0.2f);
            // Layer:column keys collapse rows, so the four keys stand for the two outer columns of
            // layer 0 and columns 2 and 6 of layer 1.
            var free = Board.tiles.Where(t => Board.CanSelect(t)).Select(t => t.l + ":" + t.c).Distinct().OrderBy(s => s);
            Assert.Equal(new[] { "0:0", "0:8", "1:2", "1:6" }, free);
            // Those four spots hold 12 free tiles in all across their rows.
            Assert.Equal(12, Board.tiles.Count(t => Board.CanSelect(t)));

            // Level 50 is used because it deals all eight types 34 to 41, as the next line
            // asserts.
            Play(50, 0.2f);
            var kinds = Board.tiles.GroupBy(t => t.t).ToDictionary(g => g.Key, g => g.First());
            Assert.Equal(Enumerable.Range(34, 8), kinds.Keys.Where(k => k >= 34).OrderBy(k => k));
            // 34 matches 37 and 38 matches 41, but 37 does not match 38, so 34–37 and 38–41 each
            // form a group whose members match one another.
            Assert.True(Board.AllowedTypes(kinds[34], kinds[37]));
            Assert.True(Board.AllowedTypes(kinds[38], kinds[41]));
            Assert.False(Board.AllowedTypes(kinds[37], kinds[38]));
            // Plain types below 34 match only their own type: two different plain types fail, a
            // plain type with 34 fails, and two tiles of one plain type pass.
            var plain = kinds.Keys.Where(k => k < 34).Take(2).ToArray();
            Assert.False(Board.AllowedTypes(kinds[plain[0]], kinds[plain[1]]));
            Assert.False(Board.AllowedTypes(kinds[plain[0]], kinds[34]));
            Assert.True(Board.AllowedTypes(kinds[plain[0]], Board.tiles.Last(t => t.t == plain[0])));
        }

        [Fact]
        public void EveryLevelIsDealtInFullAlongAnOrderOfFreeMatchingPairs()
        {
            Open();
            // Each level is loaded in turn without Play's assertion, so a failing load shows up in
            // the exception check after the loop.
            for (int i = 0; i < LevelManager.instance.levelsTotal; i++)
            {
                LevelManager.instance.currentLevel = i;
                Do("load Game");
                EngineHost.Frame(0.2f);
                var deal = FillOrder();
                // The dealt count must equal the level info's count, and no two tiles may share a
                // row, column and layer.
                Assert.True(LevelManager.instance.GetLevelInfo(i).count == deal.Count, "level " + i + " dealt " + deal.Count);
                Assert.Equal(deal.Count, deal.Select(t => t.r + "," + t.c + "," + t.l).Distinct().Count());
                // Consecutive fill-order pairs must match and the first pair must be free, so the
                // deal can be cleared in that order.
                Assert.True(deal.Chunk(2).All(p => Board.AllowedTypes(p[0], p[1])), "level " + i + " pairs");
                Assert.True(Board.CanSelect(deal[0]) && Board.CanSelect(deal[1]), "level " + i + " first pair");
            }
            Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
            // Level 99 is then cleared pair by pair in fill order, through to the win text.
            Play(99);
            ClearAll();
        }

        [Fact]
        public void WithoutMovesUndoAndShuffleAreOfferedAndWithNeitherTheEndGamePopupLeavesTheGame()
        {
            Open();
            // With no moves left, the hint and pair buttons are disabled while the no-moves panel
            // shows.
            TakeTheLastMove();
            Assert.True(Board.noTiles.isShowing);
            Assert.False(Board.bonusButtons[0].interactable || Board.bonusButtons[1].interactable);
            // Undo and shuffle counts remain, so after 2.5 s the panel closes without the end
            // popup.
            Wait(2.5f);
            Assert.False(Board.noTiles.isShowing || Board.endPopup.isShowing);
            Do("click ShuffleButton");
            Wait(1.5f);
            // The shuffle re-enables the pair button and leaves at least one free pair of matching
            // tiles.
            Assert.True(Board.bonusButtons[1].interactable);
            Assert.Contains(Board.tiles, a => Board.CanSelect(a) && Board.tiles.Any(b => a != b && Board.CanSelect(b) && Board.AllowedTypes(a, b)));

            // With the undo and shuffle counts at zero, the same dead end leads to the end popup
            // with its purchase offer, and No returns to the level grid.
            PlayerPrefs.SetInt("bonusLeft2", 0);
            PlayerPrefs.SetInt("bonusLeft3", 0);
            TakeTheLastMove();
            Assert.True(Board.noTiles.isShowing);
            Wait(2.5f);
            Assert.True(Board.endPopup.isShowing);
            Assert.Contains("EndGamePopup/Buy1/Text: $0.99", Texts());
            Do("click NoButton");
            Wait(2);
            Assert.Equal("LevelsGrid", Scene);
        }

        [Fact]
        public void AShuffleWithOnlyOneFreeTileLeftDealsItsPairUnderIt()
        {
            Open();
            Play(1);
            // The layer-1 tile at row 0, column 4 is kept aside. Each round retypes the second of
            // two other free tiles to match the first and takes them, which needs two such free
            // tiles every round, until only two tiles remain.
            TileScript top = Board.tiles.Single(t => t.l == 1 && t.r == 0 && t.c == 4);
            while (Board.tiles.Count > 2)
            {
                var free = Board.tiles.Where(t => t != top && Board.CanSelect(t)).Take(2).ToArray();
                free[1].t = free[0].t;
                Take(free[0], free[1]);
                Wait(0.5f);
            }
            Wait(2.5f);
            // The shuffle replies with no text and leaves the two tiles stacked at row 0, column
            // 4, on layers 0 and 1.
            Assert.Equal("", Do("click ShuffleButton"));
            Wait(1.5f);
            Assert.Equal(new[] { "0,4,0", "0,4,1" }, Board.tiles.Select(t => t.r + "," + t.c + "," + t.l).OrderBy(s => s));
        }

        [Fact]
        public void HintDimsBlockedTilesPairShowsAFreePairUndoPutsBackShuffleRedealsAndEachUseIsCounted()
        {
            Open();
            // Each bonus count starts at 2, so one use of each leaves 1, which is checked on the
            // labels and in prefs below.
            for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("bonusLeft" + i, 2);
            Play(1);
            Do("click HintButton");
            Wait(1);
            // Hint hides exactly the blocked tiles: 12 of level 1's 24, since one Take leaves 22.
            Assert.All(Board.tiles, t => Assert.Equal(!Board.CanSelect(t), t.hidden));
            Assert.Equal(12, Board.tiles.Count(t => t.hidden));

            Do("click PairButton");
            Wait(1.2f);
            // After Pair, only two tiles stay visible, and they are a free matching pair.
            var shown = Board.tiles.Where(t => !t.hidden).ToArray();
            Assert.Equal(2, shown.Length);
            Assert.True(Board.CanSelect(shown[0]) && Board.CanSelect(shown[1]) && Board.AllowedTypes(shown[0], shown[1]));

            // The layout and the sorted type list are captured before the move so that undo and
            // shuffle can be compared against them.
            string before = Layout();
            var kinds = Board.tiles.Select(t => t.t).OrderBy(t => t).ToList();
            var deal = FillOrder();
            Take(deal[0], deal[1]);
            Assert.Equal(22, Board.tiles.Count);
            Do("click UndoButton");
            Wait(1);
            // Undo restores every tile's place and type.
            Assert.Equal(before, Layout());

            Do("click ShuffleButton");
            Wait(1.5f);
            // A shuffle keeps the same multiset of types.
            Assert.Equal(kinds, Board.tiles.Select(t => t.t).OrderBy(t => t));
            Assert.All(new[] { "Hint", "Pair", "Undo", "Shuffle" }, b => Assert.Equal("1", Shown(b)));
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1, PlayerPrefs.GetInt("bonusLeft" + i)));
            // The fill-order pairs still clear the board after the shuffle.
            ClearAll();
        }

        [Fact]
        public void BonusCountsStartAtOneANeedlessUndoCostsNothingAndAtZeroTheShopOrOfflineTheNoConnectionPopupOpens()
        {
            Open();
            Play(2);
            // No counts are set here, so every bonus shows 1.
            Assert.All(new[] { "Hint", "Pair", "Undo", "Shuffle" }, b => Assert.Equal("1", Shown(b)));
            // Undo with no move taken leaves its count at 1.
            Do("click UndoButton");
            Assert.Equal(1, PlayerPrefs.GetInt("bonusLeft2"));
            Do("click HintButton");
            Wait(1);
            Assert.Equal(0, PlayerPrefs.GetInt("bonusLeft0"));
            // Spending the last hint empties its label and swaps the Count image to the bonusPlus
            // sprite.
            Assert.Equal("", Shown("Hint"));
            Assert.Equal("bonusPlus", Board.bonusButtons[0].transform.Find("Count").GetComponent<Image>().sprite.name);

            PopupPanel shop = UnityIAPShop.instance.shopPopup.panel;
            // At zero, Hint opens the shop, and Escape closes it.
            Do("click HintButton");
            Wait(0.5f);
            Assert.True(shop.isShowing);
            Do("key Escape");
            Wait(0.5f);
            Assert.False(shop.isShowing);

            System.Environment.SetEnvironmentVariable("STANDIN_HOSTS", "");
            Do("click HintButton");
            Wait(0.5f);
            Assert.False(shop.isShowing);
            // After the variable is cleared, Hint at zero opens the shop object's sixth child
            // panel and the shop stays closed.
            Assert.True(UnityIAPShop.instance.transform.GetChild(5).GetComponent<PopupPanel>().isShowing);
        }

        [Fact]
        public void EscapeFocusLossOrAnAdPausesTheGameStoppingTimeReplayDealsTheSameAndMenuLeaves()
        {
            Open();
            Play(2);
            PopupPanel pause = Board.pausePopup;
            Do("key Escape");
            // While paused, the time scale is 0 and timerGame does not advance over 3 s; a second
            // Escape resumes at scale 1.
            Assert.True(pause.isShowing);
            float played = MajongGame.timerGame;
            Wait(3);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(played, MajongGame.timerGame);
            Do("key Escape");
            Wait(0.5f);
            Assert.False(pause.isShowing);
            Assert.Equal(1, Time.timeScale);

            // Losing focus pauses the game at once.
            Do("focus off");
            Assert.True(pause.isShowing);
            Do("key Escape");
            Wait(0.5f);
            // After Escape closes the pause, an interstitial impression reopens it.
            AMEvents.Ad.Interstitial.Impression();
            Assert.True(pause.isShowing);

            string layout = Layout();
            // Replay reloads Game with the same layout and no pause popup.
            Do("click ReplayButton");
            Wait(2);
            Assert.Equal("Game", Scene);
            Assert.Equal(layout, Layout());
            Assert.False(Board.pausePopup.isShowing);

            Do("key Escape");
            Wait(0.5f);
            // Menu leaves for the level grid, where level 00 starts Game again.
            Do("click MenuButton");
            Wait(2);
            Assert.Equal("LevelsGrid", Scene);
            Do("click LevelButton (00)");
            Wait(3);
            Assert.Equal("Game", Scene);
        }
    }
}
