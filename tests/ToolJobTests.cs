// The level builder, the level screen tests, drag and drop and the small UI parts with logic.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the level builder, the Widgets scene and a few game parts through scripted input.
    /// BuilderTest copies levels.xml into a temp folder and makes that the current folder, so the
    /// builder's relative save lands there; Dispose restores the folder and deletes the copy. Its
    /// helpers type a board size, click cells by grid index, and read the count labels and the
    /// message popup. The tests draw, erase, save and load levels and check the refusal messages.
    /// They also cover button grids, drag and drop, key events, the Blitz server popup, the wheel,
    /// and timers under a zero time scale.
    /// </summary>
    public abstract class BuilderTest : GameTest
    {
        string temp, cwd;
        protected MahjongLevelBuilder builder;

        protected string Xml { get { return Path.Combine(temp, "Assets", "Resources", "levels.xml"); } }

        /// <summary>The level builder scene, run in a temp copy of the game data (it saves relative to the current folder).</summary>
        protected void OpenBuilder()
        {
            host.Start();
            // A fresh folder for each test keeps one test's saves out of another's and out of the
            // project's own levels.xml.
            temp = Directory.CreateTempSubdirectory("t4-builder").FullName;
            Directory.CreateDirectory(Path.GetDirectoryName(Xml));
            // Copies the shipped levels, so loads by index find the real levels and saves start
            // from the full file.
            File.Copy(Path.Combine(Application.dataPath, "Resources", "levels.xml"), Xml);
            cwd = Directory.GetCurrentDirectory();
            // This has to come before the scene loads, since the builder writes its path relative
            // to the current folder.
            Directory.SetCurrentDirectory(temp);
            Do("load LevelBuilder");
            builder = Object.FindObjectOfType<MahjongLevelBuilder>();
        }

        /// <summary>A new board of that size, as typed into the toolbar.</summary>
        protected void Board(int width, int height, int layers)
        {
            Do("type Width " + width);
            Do("type Height " + height);
            Do("type Layers " + layers);
            Do("click ResetButton");
        }

        /// <summary>
        /// Each layer h is a child of content, and its cells run column by column: with max_y 4,
        /// cell (3, 2) is child 3*4+2 = 14.
        /// </summary>
        GameObject Cell(int x, int y, int h) { return builder.content.GetChild(h).GetChild(x * builder.max_y + y).gameObject; }
        protected void Draw(int x, int y, int h) { Click(Cell(x, y, h)); }
        /// <summary>
        /// The extra argument 1 makes this click erase instead of draw, and ClickObject must report
        /// that the click landed.
        /// </summary>
        protected void Erase(int x, int y, int h) { Assert.True(EngineHost.ClickObject(Cell(x, y, h), 1)); EngineHost.Frame(); }
        protected (string, string) Counts() { return (builder.tilesCountText.text, builder.avaliableText.text); }

        /// <summary>The message popup's text (null when none shows), closed as the user does.</summary>
        protected string Message()
        {
            // The waits let the popup finish opening before it is read and finish closing before
            // the next step runs.
            Wait(0.3f);
            string shown = builder.textPopup.panel.isShowing ? builder.textPopup.textLabel.text : null;
            Do("click TextPopup/CloseButton");
            Wait(0.3f);
            return shown;
        }

        protected static System.Xml.XmlDocument Doc(string xml)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        public override void Dispose()
        {
            // The old folder is restored before the delete, so the folder being removed is no
            // longer the process's current folder.
            if (cwd != null) Directory.SetCurrentDirectory(cwd);
            if (temp != null) Directory.Delete(temp, true);
            base.Dispose();
        }
    }

    public class ToolJobTests : BuilderTest
    {
        [Fact]
        public void LevelBuilderDrawsAndErasesTilesSavesANewLevelAndLoadsOneByIndex()
        {
            OpenBuilder();
            Board(10, 2, 0);
            // A 10 by 2 board with layer count 0 gives one layer of 20 cells, and the drawn label
            // starts at 0/0.
            Assert.Equal(("0/0", 1, 20), (builder.drawLevelText.text, builder.content.childCount, builder.content.GetChild(0).childCount));
            Do("drag Layer 0/Cell(Clone) 180 0"); // over the row: a tile on each cell where one fits
            // Counts pairs the tile label with the available label: the 10-wide row takes five
            // tiles, and two of them are counted available.
            Assert.Equal(("5", "2"), Counts());
            // Dragging with the other button over the same span erases all of them.
            Do("rdrag Layer 0/Cell(Clone) 180 0");
            Assert.Equal(("0", "0"), Counts());
            // A shorter drag of 120 covers four tiles, again with two available.
            Do("drag Layer 0/Cell(Clone) 120 0");
            Assert.Equal(("4", "2"), Counts());

            Do("type LevelIndex 101");
            Do("click SaveButton");
            // The save reports the index and the file path, and the new level shows up in the XML
            // with its size and tile count.
            Assert.Equal("Level #101 saved!\nAssets/Resources/levels.xml", Message());
            Assert.Contains("<level id=\"101\" type=\"items\" count=\"4\" width=\"10\" height=\"2\" topLevel=\"0\">", File.ReadAllText(Xml));
            // With level 101 written, the total label reads / 101.
            Assert.Equal("/ 101", builder.totalLevelsText.text);

            Do("type LevelIndex 1");
            Do("click LoadButton");
            Assert.Equal("Level #1 loaded!", Message());
            // Level 1 from the shipped file holds 24 tiles, 12 of them available.
            Assert.Equal(("24", "12"), Counts());
        }

        [Fact]
        public void LevelBuilderRefusesBadCountsAndTooFewFreeTilesAsksBeforeOverwritingAndReportsAMissingLevel()
        {
            OpenBuilder();
            string before = File.ReadAllText(Xml);
            // An 8 by 4 board; two tiles go on layer 0, then DrawLayer is raised to 2 and a third
            // goes on layer 1.
            Board(8, 4, 2);
            Draw(2, 2, 0);
            Draw(4, 2, 0);
            Do("set DrawLayer 2");
            Draw(3, 2, 1);
            // With three tiles, the save is refused as an invalid count.
            Do("click SaveButton");
            Assert.Equal("Invalid tiles count!", Message());
            // A fourth tile on layer 2 brings the count to 4, but only one is available, and that
            // is refused too.
            Draw(3, 2, 2);
            Assert.Equal(("4", "1"), Counts());
            Do("click SaveButton");
            Assert.Equal("Avaliable tiles count is too low!", Message());

            // Swapping the top tile for one at (6, 2) on layer 0 passes both checks, and the
            // index, still at 0, names a level that exists.
            Erase(3, 2, 2);
            Draw(6, 2, 0);
            Do("click SaveButton");
            Assert.True(builder.dialogPopup.panel.isShowing);
            Assert.Equal("Level #0 already exists. Override?", builder.dialogPopup.textLabel.text);
            // Cancel closes the dialog without a message and leaves the file exactly as it was.
            Do("click CancelButton");
            Assert.Null(Message());
            Assert.Equal(before, File.ReadAllText(Xml));
            Do("click SaveButton");
            Do("click OkButton");
            Assert.Equal("Level #0 saved!\nAssets/Resources/levels.xml", Message());
            // Confirming overwrites level 0 in place: the total stays 101, level 0 now has 4
            // tiles, and level 1 keeps its 24.
            var saved = new LevelManager(Doc(File.ReadAllText(Xml)));
            Assert.Equal(101, saved.levelsTotal);
            Assert.Equal(4, saved.GetLevelInfo(0).count);
            Assert.Equal(24, saved.GetLevelInfo(1).count);

            // An index past the stored levels is reported as not found.
            Do("type LevelIndex 500");
            Do("click LoadButton");
            Assert.Equal("Level #500 not found!", Message());
            // ShowMessage can also be called directly, and Message reads and closes it the same
            // way.
            builder.textPopup.ShowMessage("Level #7 saved!");
            Assert.Equal("Level #7 saved!", Message());
        }

        [Fact]
        public void LevelScreensAddRemoveAndClearButtonsAndTheGridSpacesThemByCount()
        {
            host.Start();
            Do("load Widgets");
            Transform grid = Object.FindObjectOfType<LevelScreenTestGrid>().transform;
            // The grid's horizontal spacing follows the button count: 16 buttons give 220, 15 give
            // 240 and 21 give 140.
            for (int i = 0; i < 16; i++) Do("click GridAdd");
            Assert.Equal(16, grid.childCount);
            Assert.Equal(220, grid.GetComponent<GridLayoutGroup>().spacing.x);
            Do("click GridRemove");
            Assert.Equal(240, grid.GetComponent<GridLayoutGroup>().spacing.x);
            for (int i = 0; i < 6; i++) Do("click GridAdd");
            Assert.Equal(140, grid.GetComponent<GridLayoutGroup>().spacing.x);
            Do("click GridClear");
            // After a clear the numbering starts again, so the next button is labelled 1.
            Do("click GridAdd");
            Assert.Equal("1", grid.GetChild(0).GetComponentInChildren<Text>().text);

            Transform row = Object.FindObjectOfType<LevelScreenTestHorizontal>().transform, column = Object.FindObjectOfType<LevelScreenTestVertical>().transform;
            // Two adds and one remove leave the row with one button labelled 1, and clearing the
            // column empties only the column.
            Do("click HorizontalAdd");
            Do("click HorizontalAdd");
            Do("click HorizontalRemove");
            Do("click VerticalAdd");
            Assert.Equal(new[] { "1" }, row.Cast<Transform>().Select(b => b.GetComponentInChildren<Text>().text));
            Do("click VerticalClear");
            Assert.Equal((1, 0), (row.childCount, column.childCount));

            // Setting currentLevel writes levelList to PlayerPrefs as flags: level 3 marks the
            // first four entries 1, and level 0 marks only the first; the list holds 99 entries.
            LevelsTest.instance.currentLevel = 3;
            Assert.Equal(new[] { 1, 1, 1, 1, 0 }, PlayerPrefsX.GetIntArray("levelList").Take(5));
            LevelsTest.instance.currentLevel = 0;
            Assert.Equal(new[] { 1, 0 }, PlayerPrefsX.GetIntArray("levelList").Take(2));
            Assert.Equal(99, LevelsTest.instance.levelList.Length);
        }

        [Fact]
        public void AnItemDropsOnlyOnAPlaceholderThatTakesIt()
        {
            host.Start();
            Do("load Widgets");
            Text status = GameObject.Find("DropStatus").GetComponent<Text>();
            DragTo("Item1", "SlotA");
            Assert.Equal("Item1 dropped on SlotA", status.text);
            Vector3 start = GameObject.Find("Item2").transform.position;
            // Both drops of Item2 are refused, so it goes back under the Canvas at its starting
            // position.
            DragTo("Item2", "SlotA");
            DragTo("Item2", "SlotB");
            Assert.Equal("Canvas", GameObject.Find("Item2").transform.parent.name);
            Assert.Equal(start, GameObject.Find("Item2").transform.position);
            // SlotB does take Item1, which is moved under it and named in the status.
            DragTo("Item1", "SlotB");
            Assert.Equal("SlotB", GameObject.Find("Item1").transform.parent.name);
            Assert.Equal("Item1 dropped on SlotB", status.text);
        }

        void DragTo(string item, string slot)
        {
            // The offset from item to slot is the drag distance, and the invariant culture keeps
            // the decimal point a dot in any locale.
            Vector3 d = GameObject.Find(slot).transform.position - GameObject.Find(item).transform.position;
            // Do's reply has to be empty, so any text it returns fails the test at this drag.
            Assert.Equal("", Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", item, d.x, d.y)));
        }

        [Fact]
        public void AKeyEventFiresOnItsKeyOnlyWithoutModifiers()
        {
            host.Start();
            Do("load Widgets");
            Text status = GameObject.Find("KeyStatus").GetComponent<Text>();
            // Space with Control held and Return alone both leave the status unchanged; only a
            // plain Space sets it.
            EngineHost.KeyDown(KeyCode.LeftControl);
            Do("key Space");
            EngineHost.KeyUp(KeyCode.LeftControl);
            Do("key Return");
            Assert.Equal("Press Space", status.text);
            Do("key Space");
            Assert.Equal("Space pressed", status.text);
        }

        [Fact]
        public void BlitzShowsTheNoConnectionPopupWhenTheServerGoes()
        {
            TutorialSeen();
            StartGame();
            Do("click BlitzButton");
            Wait(3);
            Assert.Equal("Blitz", Scene);
            // The popup is the sixth child of the shop object, and it stays hidden while the
            // server runs.
            PopupPanel popup = UnityIAPShop.instance.transform.GetChild(5).GetComponent<PopupPanel>();
            Wait(1);
            Assert.False(popup.isShowing);
            // Stopping the server brings the popup up within 5.5 seconds.
            server.Stop();
            Wait(5.5f);
            Assert.True(popup.isShowing);
        }

        [Fact]
        public void TheWidgetWheelSettlesOnTheNearestSectorBelowIt()
        {
            host.Start();
            Do("load Widgets");
            Transform wheel = GameObject.Find("Wheel").transform;
            // Set to 10 degrees, the wheel comes to rest within 0.1 degree above zero within 8
            // seconds.
            wheel.eulerAngles = Vector3.forward * 10;
            Wait(8);
            Assert.InRange(wheel.eulerAngles.z, 0f, 0.1f);
        }

        [Fact]
        public void TimersAndResultStarsRunOnRealTimeWhileTheGameIsStopped()
        {
            TutorialSeen();
            var board = new GameObject("Stars").AddComponent<StarBoard>();
            board.stars = Enumerable.Range(0, 3).Select(i => new GameObject("Star" + i).AddComponent<CanvasGroup>()).ToArray();
            foreach (CanvasGroup s in board.stars) s.alpha = 0;
            board.starsForShow = 2;
            // Three timers with the same arguments: game ticks on scaled time, real uses
            // TickTimeScale, and stopped is stopped before any tick.
            MasterTimer game = new MasterTimer(1, 2), real = new MasterTimer(1, 2), stopped = new MasterTimer(1, 2);
            stopped.Stop();
            var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
            particles.gameObject.AddComponent<ParticlesFix>();
            Time.timeScale = 0;
            board.ShowStars();
            bool ended = false;
            // At time scale zero, 150 frames finish only the real timer; game and stopped never
            // end and their Timer stays at 1, while two of the three stars appear.
            for (int i = 0; i < 150; i++)
            {
                EngineHost.Frame();
                Assert.False(game.Tick() || stopped.TickTimeScale() || stopped.Tack());
                ended |= real.TickTimeScale();
            }
            Assert.True(ended);
            Assert.Equal((1f, 1f), (game.Timer(), stopped.Timer()));
            Assert.Equal(new[] { 1f, 1f, 0f }, board.stars.Select(s => s.alpha));

            Time.timeScale = 1;
            // Back at scale one, game.Tack ends after frame 30 and by frame 65.
            for (int i = 1; i <= 65; i++) { EngineHost.Frame(); ended = game.Tack(); if (i == 30) Assert.False(ended); }
            Assert.True(ended);
            Assert.True(particles.isPlaying);
            particles.Stop();  // the burst is over
            EngineHost.Frame();
            Assert.False(particles.isPlaying);
            board.stars[0].alpha = 0;
            // With isClassic off, ShowStars leaves the first star hidden.
            BaseProfile.instance.isClassic = false;
            board.ShowStars();
            Wait(3);
            Assert.Equal(0, board.stars[0].alpha);
        }
    }
}
