// The Blitz scene: the daily level's preview, tile sets, name, countdown, rating and collections.
using UnityEngine;
using UnityEngine.UI;
using static Example.Ui;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildBlitz()
        {
            var blitz = World("Blitz").AddComponent<global::Blitz>();
            Transform c = Scene();
            // LevelPreview is given the canvas rect of the scene root c.
            Image("PreviewBack", c).gameObject.AddComponent<LevelPreview>().canvas = c.GetComponent<RectTransform>();
            var preview = Add<GetPreview>("Preview", c);
            // The preview is 600×500, and its container below is 560×460.
            preview.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 500);
            blitz.scoreText = Text("Score", c);
            blitz.numberText = Text("Number", c);
            Button nameButton = Button("NameButton", c);
            // The name text sits inside NameButton, whose click opens the name popup.
            blitz.name = Text("Name", nameButton.transform);
            blitz.enterName = Popup("EnterNamePopup", c);
            blitz.enterName.gameObject.SetActive(true);
            Text("Text", blitz.enterName.transform, "Your name (3 letters or more)");
            InputField input = Input("NameInput", blitz.enterName.transform);
            var nameField = input.gameObject.AddComponent<NameField>();
            nameField.input = input;
            // Finished edits of the name field go to NameField.
            On(input.onEndEdit, nameField.OnEndEdit);
            On(nameButton.onClick, blitz.enterName.InvokeOpenPanel);
            Button("PlayButton", c, "Play", () => Main.LoadSceneS("Game", true));
            Text countdown = Text("Countdown", c);
            countdown.gameObject.AddComponent<TimeBlitz>().timer = countdown;
            CollectionButton(c);
            Button("CollectionsButton", c, "Cards", blitz.ShowColletions);
            // Depends on the shop's child order: its sixth child, at index 5, must carry the
            // no-connection PopupPanel. Without a shop instance, no CheckConnect is built.
            if (UnityIAPShop.instance != null)
                World("CheckConnect").AddComponent<CheckConnect>().noConnection = UnityIAPShop.instance.transform.GetChild(5).GetComponent<PopupPanel>();

            // The tutorial of the first visit.
            blitz.tutor = Image("Tutorial", c).gameObject;
            // The tutorial is built hidden, and its OK button hides it again.
            blitz.tutor.SetActive(false);
            Text("Text", blitz.tutor.transform, "Play the daily level: the faster you clear pairs, the higher the score.");
            Button("YouTubeButton", blitz.tutor.transform, "Video", blitz.BtnYouTube);
            Button("OkButton", blitz.tutor.transform, "OK", () => blitz.tutor.SetActive(false));

            // The tile-set toggles (DiceScript) and the preview of the daily level.
            Transform diceRow = Go("Dice", c).transform;
            ToggleGroup group = diceRow.gameObject.AddComponent<ToggleGroup>();
            // The five toggles share one ToggleGroup, so at most one tile set is on at a time.
            // Each slot holds a Lock image and a Light whose rect is given to DiceScript.
            preview.tilesButton = new Toggle[5];
            for (int i = 1; i <= 5; i++)
            {
                Toggle t = preview.tilesButton[i - 1] = Toggle("dice" + i, Go("Slot" + i, diceRow).transform, null, false, null, group);
                Image("Lock", t.transform);
                t.gameObject.AddComponent<DiceScript>().light = Image("Light", t.transform).rectTransform;
            }
            preview.blitzClass = blitz;
            preview.container = Go("Container", preview.transform).GetComponent<RectTransform>();
            preview.container.sizeDelta = new Vector2(560, 460);
            preview.tile = Image("Tile", preview.transform).rectTransform;
            Image("Face", preview.tile);
            // Each face set has 42 sprites, one for each kind on the Game scene's board.
            preview.tilesBack = Sprites("tileBack", 5);
            preview.tilesSpriteType1 = Sprites("set1_", 42);
            preview.tilesSpriteType2 = Sprites("set2_", 42);
            preview.tilesSpriteType3 = Sprites("set3_", 42);
            preview.tilesSpriteType5 = Sprites("set4_", 42); // the fourth set
            preview.tilesSpriteType4 = Sprites("set5_", 42); // the fifth set

            // Rating: day, month and all time, up to 50 rows from a template row.
            var rating = World("Rating").AddComponent<RatingPopup>();
            Button("RatingButton", c, "Rating", rating.Show);
            PopupPanel panel = rating.panel = Popup("RatingPopup", c);
            // Closing the panel calls the rating's Hide.
            On(panel.onClosePanel, rating.Hide);
            Transform p = panel.transform;
            rating.DayRaitingBtn = Button("DayButton", p, "Day");
            rating.MonthRaitingBtn = Button("MonthButton", p, "Month");
            rating.AllTimeRaitingBtn = Button("AllTimeButton", p, "All time");
            rating.on = Sprite("tabOn");
            rating.off = Sprite("tabOff");
            // Six place images, each with a Text child, mirrored on every row below.
            rating.imgRating = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                rating.imgRating[i] = Image("Place" + (i + 1), p).gameObject;
                Text("Text", rating.imgRating[i].transform);
            }
            rating.txtNumber = Text("MyPlace", p);
            rating.txtScore = Text("MyScore", p);
            rating.DontPlay = Text("DontPlay", p, "You haven't played today").gameObject;
            rating.AlreadyPlay = Text("AlreadyPlay", p, "Your result").gameObject;
            rating.content = Go("Content", p);
            rating.Scroll = Add<Scrollbar>("Scrollbar", p);
            // A single row is built under Content and kept as scrollElementPrefab. It holds six
            // place images with their texts, a name and a score.
            var row = Image("Row", rating.content.transform).gameObject.AddComponent<RatingScrollElement>();
            row.pad = row.GetComponent<Image>();
            row.NumberImg = new GameObject[6];
            row.number = new Text[6];
            for (int i = 0; i < 6; i++)
            {
                row.NumberImg[i] = Image("Place" + (i + 1), row.transform).gameObject;
                row.number[i] = Text("Text", row.NumberImg[i].transform);
            }
            row.name = Text("Name", row.transform);
            row.score = Text("Score", row.transform);
            rating.scrollElementPrefab = row;
        }
    }
}
