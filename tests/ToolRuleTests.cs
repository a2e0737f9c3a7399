// Rules under the tools: the level XML read through LevelManager and written back by the level builder; DateSaver.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks that a level the builder saves reads back through LevelManager as the same tiles, and
    /// that XML attributes left out read as zero. Also checks that DateSaver turns a date into text
    /// and back to the same time.
    /// </summary>
    public class ToolRuleTests : BuilderTest
    {
        [Fact]
        public void TheBuilderWritesBlocksThatReadBackAsTheDrawnTiles()
        {
            OpenBuilder();
            Board(8, 8, 1);
            var drawn = new[] { (0, 0, 0), (2, 0, 0), (0, 2, 0), (2, 2, 0), (4, 6, 0), (6, 6, 0), (1, 1, 1), (3, 1, 1) };
            Do("set DrawLayer 1");
            foreach (var (x, y, h) in drawn) Draw(x, y, h);
            Assert.Equal(("8", "4"), Counts());
            Do("type LevelIndex 101");
            Do("click SaveButton");
            Message();

            LevelInfo level = new LevelManager(Doc(File.ReadAllText(Xml))).GetLevelInfo(101);
            Assert.Equal((101, 8, 8, 8, 3), (level.id, level.count, level.width, level.height, level.items.Count));
            // Each block expands to rows times cols tiles set two cells apart: a block at (0, 0)
            // with 2 rows and 2 cols gives (0,0), (2,0), (0,2), (2,2), so the eight tiles fit in
            // three blocks.
            var read = level.items.SelectMany(b => Enumerable.Range(0, b.rows * b.cols).Select(i => (b.x + i % b.cols * 2, b.y + i / b.cols * 2, b.level)));
            Assert.Equal(drawn.OrderBy(t => t), read.OrderBy(t => t));

            // Reset clears the board, and Load, with the index still at 101, brings back the same
            // counts.
            Do("click ResetButton");
            Do("click LoadButton");
            Assert.Equal("Level #101 loaded!", Message());
            Assert.Equal(("8", "4"), Counts());

            // A level that leaves out count, height, y and level reads each of them as 0.
            LevelInfo bare = new LevelManager(Doc("<levels><level id=\"5\" width=\"4\"><items><block x=\"2\" rows=\"1\" cols=\"2\"/></items></level></levels>")).GetLevelInfo(0);
            Assert.Equal((5, 0, 4, 0), (bare.id, bare.count, bare.width, bare.height));
            Assert.Equal((2, 0, 0), (bare.items[0].x, bare.items[0].y, bare.items[0].level));
        }

        [Fact]
        public void DateSaverReadsWhatItWritesAndRefusesAnEmptyDate()
        {
            var saved = new DateSaver(new DateTime(2024, 2, 29, 23, 5, 7));
            // The text form is the six fields separated by spaces, with no zero padding; an empty
            // string and a dotted date both throw.
            Assert.Equal("2024 2 29 23 5 7", saved.ToString());
            Assert.Equal(saved.Time, new DateSaver(saved.ToString()).Time);
            Assert.Throws<DateExeption>(() => new DateSaver(""));
            Assert.Throws<FormatException>(() => new DateSaver("29.02.2024"));
        }
    }
}
