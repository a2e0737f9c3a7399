// Rules under the achievements and the wheel: the achievement comparisons, progress, gifts and saved string; the wheel's angle to its prize.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FeatureRuleTests : GameTest
    {
        /// <summary>
        /// Progress is value/max for &gt;, &gt;= and ==, and max/value for &lt; and &lt;=, so it
        /// may pass 1: 11 against 10 gives 1.1, 59 under 60 gives 60/59, and 120 under 60 gives
        /// 0.5.
        /// </summary>
        [Theory]
        [InlineData(">", 11, 10, true, 1.1f)]
        [InlineData(">", 10, 10, false, 1f)]
        [InlineData(">=", 10, 10, true, 1f)]
        [InlineData(">=", 9, 10, false, 0.9f)]
        [InlineData("<", 59, 60, true, 60f / 59)]
        [InlineData("<", 120, 60, false, 0.5f)]
        [InlineData("<=", 60, 60, true, 1f)]
        [InlineData("<=", 61, 60, false, 61f / 60)]
        [InlineData("==", 5, 5, true, 1f)]
        [InlineData("==", 4, 5, false, 0.8f)]
        public void EachComparisonDecidesAPropertyAndItsProgress(string rule, int value, int max, bool active, float progress)
        {
            var p = new Property("p", value, max, rule, 1);
            Assert.Equal(active, p.IsActive());
            Assert.Equal(progress, p.Progress(), 4);
        }

        [Fact]
        public void AnAchievementsProgressIsItsPropertiesMeanAtMostOne()
        {
            // Builds an achievement from properties that each need at least 10.
            Achivment Of(params int[] values) { return new Achivment("a", values.Select(v => new Property("p", v, 10, ">=", 1)).ToList(), "", "", 1); }
            // Progress is the mean capped at 1: (0.2 + 0.4) / 2 = 0.3, while (0.5 + 2) / 2 = 1.25
            // becomes 1.
            Assert.Equal(0.3f, Of(2, 4).Progress(), 4);
            Assert.Equal(1f, Of(5, 20).Progress());
        }

        [Fact]
        public void AnArchiveUnlocksWhenEveryPropertyHoldsGivesEachGiftOnceAndReadsItsSavedStringBack()
        {
            // Gift keys and amounts are &-separated and paired in order, so Wins gives bonusLeft0
            // 2 and bonusLeft3 5.
            Archive Make()
            {
                var a = new Archive();
                a.DefineProperty("wins", 0, 2, Archive.GraterThanOrEqual, 1);
                a.DefineProperty("time", 100, 60, Archive.LesserThan, 2);
                a.DefineAchivment("Wins", new List<Property> { a.Properties["wins"] }, "bonusLeft0&bonusLeft3&", "2&5&", 1);
                a.DefineAchivment("Both", new List<Property> { a.Properties["wins"], a.Properties["time"] }, "bonusLeft1&", "1&", 2);
                return a;
            }
            for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("bonusLeft" + i, 1);
            Archive first = Make();
            // Defining a second property or achievement under a name already used throws.
            Assert.Throws<AchivmentExeption>(() => first.DefineProperty("wins", 0, 1, Archive.Equal, 3));
            Assert.Throws<AchivmentExeption>(() => first.DefineAchivment("Wins", new List<Property>(), "", "", 3));
            // One win of the 2 needed leaves Wins locked. The second win unlocks it and pays its
            // gift, taking the counts from 1,1,1,1 to 3,1,1,6, and Save writes one flag per
            // achievement.
            first.AddValue("wins", 1);
            first.CheckAchievements();
            Assert.False(first.Achivments["Wins"].unlocked);
            first.AddValue("wins", 1);
            first.CheckAchievements();
            first.Save();
            Assert.Equal("1 0 ", BaseProfile.instance.Achivements);
            Assert.Equal(new[] { 3, 1, 1, 6 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("bonusLeft" + i)));

            // A new archive reading the saved flags marks Wins unlocked without paying it again; a
            // time of 59, under 60, then unlocks Both and adds one to bonusLeft1.
            Archive again = Make();
            again.SettValue("wins", 2);
            again.FromString();
            Assert.True(again.Achivments["Wins"].unlocked);
            Assert.False(again.Achivments["Both"].unlocked);
            again.SettValue("time", 59);
            again.CheckAchievements();
            Assert.Equal(new[] { 3, 2, 1, 6 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("bonusLeft" + i)));
        }

        [Fact]
        public void TheControllerJudgesTheSavedCountersAndAddValueUnlocksTheNextOnce()
        {
            // The counters are saved before Init, which judges them all at once and writes 47
            // flags.
            for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("bonusLeft" + i, 1);
            PlayerPrefs.SetInt("TimeSpendForLevel", 100);
            PlayerPrefs.SetInt("GamesWin", 19);
            CollectionPopup.nCards[0] = CollectionPopup.nCards[5] = 1;
            var controller = AchivmentCheck.controller = new GameObject("Achievements").AddComponent<AchivmentController>();
            controller.Init();
            string[] saved = BaseProfile.instance.Achivements.Split(' ');
            Assert.Equal(47, saved.Length);
            Assert.Equal("0 1 1 1 1 0", string.Join(" ", saved.Take(6)));
            Assert.Equal("0 1 0", string.Join(" ", saved.Skip(20).Take(3)));
            // Init pays the gifts of what it unlocked, taking the counts from 1 each to 3, 2, 2,
            // 2.
            Assert.Equal(new[] { 3, 2, 2, 2 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("bonusLeft" + i)));

            // Two wins take GamesWin from 19 to 21. Flag 16 unlocks, flag 17 stays locked, and one
            // more hint is paid.
            AchivmentCheck.AddValue("GamesWin");
            AchivmentCheck.AddValue("GamesWin");
            Assert.Equal(21, PlayerPrefs.GetInt("GamesWin"));
            Assert.Equal("1 0", string.Join(" ", BaseProfile.instance.Achivements.Split(' ').Skip(16).Take(2)));
            Assert.Equal(new[] { 4, 2, 2, 2 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("bonusLeft" + i)));
        }

        [Theory]
        [InlineData(0f, 0, 2, 2, 0)]
        [InlineData(22.5f, 0, 2, 2, 0)]
        [InlineData(-22.5f, 0, 2, 2, 0)]
        [InlineData(23.5f, 0, 0, 0, 1)]
        [InlineData(400f, 0, 0, 0, 1)]
        [InlineData(120f, 0, 0, 1, 0)]
        [InlineData(180f, 2, 0, 0, 2)]
        [InlineData(240f, 0, 1, 0, 0)]
        [InlineData(-60f, 1, 0, 0, 0)]
        public void TheWheelsStopAngleChoosesItsPrize(float angle, int hint, int pair, int undo, int shuffle)
        {
            // The prize popup starts inactive so that its showing can be asserted.
            var popup = new GameObject("Prize", typeof(CanvasGroup), typeof(PopupPanel));
            popup.SetActive(false);
            var wheel = new GameObject("Wheel").AddComponent<GashaWheel>();
            wheel.bonusPopup = popup.GetComponent<PopupPanel>();
            wheel.imgBonus1 = new GameObject("Bonus1").AddComponent<Image>();
            wheel.imgBonus2 = new GameObject("Bonus2").AddComponent<Image>();
            wheel.imgs = Enumerable.Range(0, 6).Select(i => new Sprite { name = "prize" + i }).ToArray();
            // SetBonus is private and is called by reflection with the given angle.
            wheel.wheelAngle = angle;
            typeof(GashaWheel).GetMethod("SetBonus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wheel, new object[] { wheel.wheelAngle });
            // 0 and ±22.5 give two pair and two undo, 23.5 and 400 both give one shuffle, 120
            // gives one undo, 180 gives two hint and two shuffle, 240 gives one pair, and -60
            // gives one hint.
            Assert.Equal(new[] { hint, pair, undo, shuffle }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("bonusLeft" + i)));
            // numBtns lists the bonus indices won, and the second image shows only when two kinds
            // are won.
            Assert.Equal(Enumerable.Range(0, 4).Where(i => new[] { hint, pair, undo, shuffle }[i] > 0).OrderBy(i => i), wheel.numBtns.OrderBy(i => i));
            Assert.Equal(wheel.numBtns.Count == 2, wheel.imgBonus2.gameObject.activeSelf);
            Assert.True(wheel.bonusPopup.isShowing);
        }
    }
}
