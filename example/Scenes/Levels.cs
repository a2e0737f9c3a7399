// The level screens: LevelsGrid (MahjongLevelButton grid), LevelsSimple (NTStarLevelButton) and LevelsTimeMode (area map).
using UnityEngine;
using UnityEngine.UI;
using static Example.Ui;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the grid level screen: a LevelsGrid on a world object, then under the scene
        /// canvas a star count, a pro-only notice, a scroll view with its grid, one shared reward
        /// popup and 90 level buttons.
        /// </summary>
        static void BuildLevelsGrid()
        {
            var levels = World("LevelsGrid").AddComponent<global::LevelsGrid>();
            levels.gameObject.AddComponent<timescale>();
            Transform c = Scene();
            levels.numStars = Text("NumStars", c);
            // Gives sprites preview0 to preview89, one per level button; miniBack gets five.
            levels.previews = Sprites("preview", 90);
            levels.miniBack = Sprites("miniBack", 5);
            levels.hideObjectsInPro = new[] { Text("ProOnly", c, "All levels open in the pro version").gameObject };
            levels.scrollView = c.gameObject.AddComponent<HorizontalScrollSnap>();
            ScrollRect scroll = Add<ScrollRect>("Scroll", c);
            scroll.gameObject.AddComponent<Scroll>();
            levels.grid = Add<GridLayoutGroup>("Grid", scroll.transform);
            // The grid's RectTransform becomes the scroll content, so the buttons added to the
            // grid are what scrolls.
            scroll.content = levels.grid.GetComponent<RectTransform>();
            // The content is set to 600 by 6000 units (30 × 200) before any button exists.
            scroll.content.sizeDelta = new Vector2(600, 30 * 200);
            RewardPopup reward = Reward(c);
            // All 90 buttons share the same preview array and reward popup; i becomes both the
            // name suffix and the locker's level index.
            for (int i = 0; i < 90; i++) LevelButton(levels.grid.transform, i, levels.previews, reward);
        }

        static RewardPopup Reward(Transform c)
        {
            PopupPanel p = Popup("RewardPopup", c, true, typeof(RewardPopup));
            var reward = p.GetComponent<RewardPopup>();
            Text("Text", p.transform, "Collect more stars to open this level");
            reward.needStars = Text("NeedStars", p.transform);
            reward.haveStars = Text("HaveStars", p.transform);
            return reward;
        }

        /// <summary>A "LevelButton (NN)": number, preview, lock (opens the reward popup), stars and best time.</summary>
        static void LevelButton(Transform parent, int index, Sprite[] previews, RewardPopup reward)
        {
            // ToString("00") pads to two digits: index 5 gives "LevelButton (05)" and index 89
            // gives "LevelButton (89)".
            Button b = Button("LevelButton (" + index.ToString("00") + ")", parent);
            var lb = b.gameObject.AddComponent<MahjongLevelButton>();
            Transform t = b.transform;
            lb.number = Text("Number", t);
            lb.backMini = Image("BackMini", t);
            lb.preview = Image("Preview", t);
            lb.previews = previews;
            lb.RewardPopup = reward;
            Transform stars = Go("Stars", t).transform;
            // The three star images use the "star" sprite instead of a sprite named after each
            // object.
            lb.star1 = Image("Star1", stars, "star").gameObject;
            lb.star2 = Image("Star2", stars, "star").gameObject;
            lb.star3 = Image("Star3", stars, "star").gameObject;
            lb.NumStars = Text("NumStars", t);
            lb.BestTime = Go("BestTime", t);
            lb.bestTime = Text("Time", lb.BestTime.transform);
            // The locker is a Button child that carries a Locker component holding this button's
            // index.
            lb.locker = Button("Locker", t).gameObject;
            lb.locker.AddComponent<Locker>().lvlIndex = index;
        }

        /// <summary>
        /// Builds the simple level screen: 18 star level buttons in a grid, each given its own
        /// index.
        /// </summary>
        static void BuildLevelsSimple()
        {
            var levels = World("LevelsSimple").AddComponent<global::LevelsSimple>();
            Transform c = Scene();
            Transform grid = Add<GridLayoutGroup>("Grid", c).transform;
            levels.levelButtons = new Button[18];
            for (int i = 0; i < levels.levelButtons.Length; i++)
            {
                // Names are one-based while levelIndex is zero-based: i = 0 gives "Level1" with
                // levelIndex 0.
                Button b = levels.levelButtons[i] = Button("Level" + (i + 1), grid);
                var sb = b.gameObject.AddComponent<NTStarLevelButton>();
                sb.levelIndexLabel = Text("Number", b.transform);
                // Stars start on the "starOff" sprite, and each button also receives both the
                // starOff and starOn sprites.
                sb.star1 = Image("Star1", b.transform, "starOff");
                sb.star2 = Image("Star2", b.transform, "starOff");
                sb.star3 = Image("Star3", b.transform, "starOff");
                sb.starOff = Sprite("starOff");
                sb.starOn = Sprite("starOn");
                sb.levelIndex = i;
            }
        }

        /// <summary>
        /// Builds the time-mode map: 63 previews, five mini backs, and a scroll view whose content
        /// is a Map holding seven areas.
        /// </summary>
        static void BuildLevelsTimeMode()
        {
            var levels = World("LevelsTimeMode").AddComponent<global::LevelsTimeMode>();
            Transform c = Scene();
            levels.previews = Sprites("preview", 63);
            levels.miniBack = Sprites("miniBack", 5);
            levels.scroll = Add<ScrollRect>("Scroll", c);
            // The Map carries MyContentSizeFitter and becomes the scroll content on the next line.
            GameObject map = Go("Map", levels.scroll.transform, typeof(MyContentSizeFitter));
            levels.scroll.content = map.GetComponent<RectTransform>();
            levels.areas = new GameObject[7];
            levels.areaLockers = new RectTransform[7];
            levels.areaCoinsText = new Text[7];
            // The three arrays are index-aligned: slot a holds area "Area(a+1)", its Coins text
            // and its Locker image's RectTransform.
            for (int a = 0; a < 7; a++)
            {
                GameObject area = levels.areas[a] = Image("Area" + (a + 1), map.transform).gameObject;
                levels.areaCoinsText[a] = Text("Coins", area.transform);
                levels.areaLockers[a] = Image("Locker", area.transform).rectTransform;
            }
        }
    }
}
