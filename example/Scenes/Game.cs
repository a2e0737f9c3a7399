// The Game scene (MajongGame with its board, tile prefab, bonus buttons, tutorial and popups) and the scene registration of host B.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>
        /// Called at the end of Scenes.Register, so these three scenes share the host's scene
        /// table.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("Game", Game);
            EngineHost.RegisterScene("LevelBuilder", LevelBuilder);
            EngineHost.RegisterScene("Widgets", Widgets);
        }

        // MajongGame's order: 34 kinds, 4 seasons (only they hold a "p"), 4 flowers (only they hold an "f").
        static readonly string[] Kinds = new[] { "dot", "bam", "char" }.SelectMany(s => Enumerable.Range(1, 9).Select(i => s + i))
            .Concat(new[] { "east", "south", "west", "north", "red", "green", "white", "p-spring", "p-summer", "p-autumn", "p-winter",
                "f-orchid", "f-lotus", "f-mum", "f-lily" }).ToArray();

        /// <summary>
        /// Loads one sprite for each name, in order.
        /// </summary>
        static Sprite[] Sprites(params string[] names) { return names.Select(Ui.Sprite).ToArray(); }
        /// <summary>
        /// Builds names from prefix + 1 to prefix + count. For example, ("bg", 6) gives bg1 to bg6.
        /// </summary>
        static Sprite[] Sprites(string prefix, int count) { return Sprites(Enumerable.Range(1, count).Select(i => prefix + i).ToArray()); }
        static T Get<T>(Component c) { return c.GetComponent<T>(); }
        /// <summary>
        /// Passing true also finds a Text on an inactive child.
        /// </summary>
        static Text Label(Button b) { return b.GetComponentInChildren<Text>(true); }

        /// <summary>A closed popup holding a message.</summary>
        static PopupPanel Note(string name, Transform parent, string text, bool closeButton = true, params Type[] components)
        {
            // The popup itself comes from Ui.Popup. The note only adds a Text named "Text" under
            // it.
            PopupPanel p = Ui.Popup(name, parent, closeButton, components);
            Ui.Text("Text", p.transform, text);
            return p;
        }

        static GameObject TilePrefab()
        {
            // The factory builds the tile once as a prefab for MajongGame to copy.
            return EngineHost.Prefab(() =>
            {
                GameObject go = Ui.World("Tile", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(WorldButton), typeof(TileScript));
                // The collider covers the tile's body for WorldButton clicks.
                go.GetComponent<BoxCollider2D>().size = new Vector2(2.43f, 3.27f);
                TileScript t = go.GetComponent<TileScript>();
                Func<string, SpriteRenderer> part = n => Ui.World(n, go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                t.bodyImage = go.GetComponent<SpriteRenderer>();
                t.shadowImage = part("Shadow");
                t.selectionImage = part("Selection");
                t.typeImage = part("Type"); // TileScript takes its third child as the face
                t.fadeImage = part("Fade");
                return go;
            });
        }

        static void Game()
        {
            Ui.Camera().gameObject.AddComponent<timescale>();
            Canvas canvas = Ui.Canvas();
            canvas.gameObject.AddComponent<NTCanvasScaler>();
            Transform ui = canvas.transform;

            // One root carries the game together with its timer, pinch zoom and connection check.
            GameObject root = Ui.World("Game", null, typeof(MajongGame), typeof(Timer), typeof(PinchZoomController), typeof(CheckConnect));
            MajongGame game = root.GetComponent<MajongGame>();
            game.background = Ui.Image("Background", ui, "bg0");
            game.background.gameObject.tag = "MainBackground";
            game.backs = Sprites("bg", 6);
            game.tileSpritesBack = Sprites("back", 5); // one a tile set (dice1-5)
            // Every tile set uses the same 42 names, in Kinds order.
            game.tileSpritesType1 = Sprites(Kinds);
            game.tileSpritesType2 = Sprites(Kinds);
            game.tileSpritesType4 = Sprites(Kinds);
            game.tileSpritesType5 = Sprites(Kinds);
            game.currentTiles = Sprites(Kinds); // the fifth set, which no case of MajongGame.Start replaces
            game.tilePrefab = TilePrefab();
            game.container = Ui.World("Board").transform;
            game.infinitPoint = Ui.World("InfinitPoint").transform;
            // A child of the board container, so it moves and zooms with the board.
            game.arrow = Ui.World("Arrow", game.container, typeof(SpriteRenderer), typeof(RendererSortingLayer)).transform;
            game.arrow.GetComponent<SpriteRenderer>().sprite = Ui.Sprite("arrow");
            RendererSortingLayer arrowLayer = Get<RendererSortingLayer>(game.arrow);
            arrowLayer.useLayerName = true;
            // The arrow draws on the sorting layer named "GUI".
            arrowLayer.sortingLayerName = "GUI";
            game.pinchZoomController = root.GetComponent<PinchZoomController>();
            // Pinching zooms the board container.
            game.pinchZoomController.target = game.container;

            // HUD: pause, bonus buttons (a "Count" badge whose second child is the count), wheel, achievements, blitz score.
            Ui.Button("PauseButton", ui, "Pause", () => game.InvokePause(0));
            game.bonusPanel = Ui.Go("BonusPanel", ui);
            game.bonusSprites = Sprites("bonusCount", "bonusPlus");
            // Four buttons in the order Hint, Pair, Undo, Shuffle, each starting non-interactable.
            // Each Count badge holds Plus first and the count Text second.
            game.bonusButtons = new[] { "Hint", "Pair", "Undo", "Shuffle" }.Select(n =>
            {
                Button b = Ui.Button(n + "Button", game.bonusPanel.transform, n);
                b.gameObject.AddComponent<Animator>();
                b.gameObject.AddComponent<CooldownButton>();
                b.interactable = false;
                Image count = Ui.Image("Count", b.transform, "bonusCount");
                Ui.Image("Plus", count.transform);
                Ui.Text("Text", count.transform, "0");
                return b;
            }).ToArray();
            // The button is built non-interactable and with its image disabled.
            Button achievements = Ui.Button("AchievementsButton", ui, "Achievements",
                () => PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().OpenPanel(false));
            achievements.gameObject.AddComponent<BtnAchivment>();
            achievements.interactable = false;
            Get<Image>(achievements).enabled = false;

            // CheckFinish is set to "blitz" here, as on the finish popup's blitz group.
            GameObject blitz = Ui.Go("BlitzPanel", ui, typeof(CheckFinish));
            blitz.GetComponent<CheckFinish>().type = "blitz";
            game.scoreText = Ui.Text("Score", blitz.transform, "0");
            GameObject mult = Ui.Go("Multiplier", blitz.transform, typeof(Animator), typeof(Multi));
            game.multiplierAnim = mult.GetComponent<Animator>();
            // Maps each animation clip name to the methods its events call, in order.
            game.multiplierAnim.clipEvents["Animation"] = new[] { "CheckMultiplier", "StartParticles" };
            game.multiplierAnim.clipEvents["AnimationMinus"] = new[] { "CheckMultiplier" };
            game.multiplierTransform = (RectTransform)mult.transform;
            Multi multi = mult.GetComponent<Multi>();
            multi.multiplier = Ui.Text("Value", mult.transform, "x1");
            multi.multiplier2 = Ui.Text("Previous", mult.transform, "x1");
            multi.particles = Ui.World("Particles", mult.transform, typeof(ParticleSystem), typeof(Renderer), typeof(ParticlesFix)).GetComponent<ParticleSystem>();
            multi.particles.gameObject.SetActive(false);
            game.slider = Ui.Slider("MultiplierSlider", blitz.transform, 0, 0, 1);
            game.slider.interactable = false; // a gauge

            // Popups.
            PopupPanel pause = Ui.Popup("PausePopup", ui, true, typeof(PopupAudioController));
            pause.pauseGame = true;
            Get<PopupAudioController>(pause).musicBehaviour = PopupAudioController.AudioBehaviour.Fade;
            Get<PopupAudioController>(pause).musicVolume = 0.3f;
            Ui.Button("MenuButton", pause.transform, "Menu", game.BtnMenu);
            Ui.Button("ReplayButton", pause.transform, "Replay");
            game.pausePopup = pause;

            game.finishPopup = FinishPopup(ui);

            game.noTiles = Note("NoTilesPopup", ui, "No more moves: undo or shuffle", false, typeof(NoTilesPopup));
            Ui.On(game.noTiles.onPanelClosed, game.OpenEndPanel); // with no undo or shuffle left, the end-game popup follows

            PopupPanel end = Note("EndGamePopup", ui, "No moves left. Play again?", false, typeof(EndGamePopUp));
            EndGamePopUp eg = Get<EndGamePopUp>(end);
            eg.btnYes = Ui.Button("YesButton", end.transform, "Play again");
            eg.btnNo = Ui.Button("NoButton", end.transform, "Leave");
            // The buy buttons start with empty labels. btn1 and btn2 are those labels' Text
            // components.
            eg.buy1 = Ui.Button("Buy1", end.transform, "");
            eg.buy2 = Ui.Button("Buy2", end.transform, "");
            eg.btn1 = Label(eg.buy1);
            eg.btn2 = Label(eg.buy2);
            // PopUpEndGame and endPopup refer to the same panel.
            game.PopUpEndGame = game.endPopup = end;

            Wheel(ui);

            PopupPanel achieved = Ui.Popup("AchievementPopup", ui, false, typeof(achivePopUp));
            AchivmentCheck check = Ui.Add<AchivmentCheck>("AchievementCheck", ui);
            check.popUp = (achivePopUp)achieved;
            // The popup shows the achievement's name, and its Open button is kept by
            // AchivmentCheck.
            check.popUp.nameAchive = Ui.Text("Name", achieved.transform);
            check.OpenAchive = Ui.Button("OpenButton", achieved.transform, "Open");

            root.GetComponent<CheckConnect>().noConnection = Note("NoConnectionPopup", ui, "No connection");

            // Tutorials: the first-launch classic one (the arrow leads through one pair, then a popup) and the first blitz game's popup.
            game.tutorialClassic = Ui.Go("TutorialClassic", ui, typeof(MainTutorial));
            // The steps are stored in this order. Only the last carries a popup, a note placed
            // under the tutorial object.
            game.tutorialClassic.GetComponent<MainTutorial>().steps = new[]
            {
                new MainTutorial.Step { method = "ShowTutorial" },
                new MainTutorial.Step { method = "SetArrow1" },
                new MainTutorial.Step { method = "SetArrow2" },
                new MainTutorial.Step { method = "SetArrow3", popup = Note("TutorialDone", game.tutorialClassic.transform,
                    "Well done! Clear the board in pairs of one kind (any two seasons or flowers), taking only free tiles: nothing on top, one side open") },
            };
            // Only the GameObject of this note is kept.
            game.tutorialBlitz = Note("TutorialBlitz", ui, "Score pairs fast: the multiplier drains").gameObject;
        }

        static PopupPanel FinishPopup(Transform ui)
        {
            PopupPanel panel = Ui.Popup("FinishPopup", ui, false, typeof(StarFinishPopup));
            StarFinishPopup f = Get<StarFinishPopup>(panel);
            f.panel = panel; // the game configures it before its first opening (and so before its Awake)
            f.winText = Ui.Text("WinText", panel.transform, "You win!");
            f.loseText = Ui.Text("LoseText", panel.transform, "You lose");
            AnimationSalut salut = Ui.Add<AnimationSalut>("Salut", f.winText.transform);
            // Six particle systems under the salute, assigned in pairs: each parent comes before
            // its child effect.
            ParticleSystem[] ps = Enumerable.Range(0, 6).Select(i => Ui.World("Salut" + i, salut.transform, typeof(ParticleSystem), typeof(Renderer))
                .GetComponent<ParticleSystem>()).ToArray();
            salut.sulutParent1 = ps[0]; salut.sulut1 = ps[1]; salut.sulutParent2 = ps[2]; salut.sulut2 = ps[3]; salut.sulutParent3 = ps[4]; salut.sulut3 = ps[5];
            // Each opening plays the win salute if the win text is active, and the lose one
            // otherwise.
            Ui.On(panel.onPanelOpened, () => { if (f.winText.gameObject.activeSelf) salut.win(); else salut.lose(); });

            f.grid = Ui.Go("Grid", panel.transform).transform;
            // Each group is named after its type with the first letter in upper case ("classic"
            // becomes "Classic"), and its CheckFinish holds the type.
            Func<string, Transform> group = type =>
            {
                GameObject g = Ui.Go(char.ToUpper(type[0]) + type.Substring(1), f.grid, typeof(CheckFinish));
                g.GetComponent<CheckFinish>().type = type;
                return g.transform;
            };
            Transform classic = group("classic"), blitz = group("blitz");
            f.time = Ui.Text("Time", classic);
            f.bestTime = Ui.Text("BestTime", classic);
            f.score = Ui.Text("Score", blitz);
            f.bestScore = Ui.Text("BestScore", blitz);
            // The tutorial group only carries a fixed message.
            Ui.Text("Text", group("tutorial"), "Tutorial complete");
            f.starBoard = Ui.Add<StarBoard>("Stars", f.grid);
            f.starBoard.stars = Enumerable.Range(1, 3).Select(i => Ui.Add<CanvasGroup>("Star" + i, f.starBoard.transform)).ToArray();
            // All three stars start fully transparent.
            foreach (CanvasGroup s in f.starBoard.stars) s.alpha = 0;
            f.starBoard.fakeStars = Ui.Add<CanvasGroup>("FakeStars", f.starBoard.transform);

            f.nextLevelButton = Ui.Button("NextButton", panel.transform, "Next");
            f.replayButton = Ui.Button("ReplayButton", panel.transform, "Replay");
            f.menuButton = Ui.Button("MenuButton", panel.transform, "Menu");
            return panel;
        }

        // The gasha wheel: the wheel page (AnimationBonus's bonus) and the prize page (its gasha, the wheel's bonusPopup).
        static void Wheel(Transform ui)
        {
            // The wheel page hosts AnimationBonus. The prize page, with a close button and a
            // CanvasGroup, is its gasha.
            PopupPanel page = Ui.Popup("WheelPopup", ui, false, typeof(AnimationBonus));
            PopupPanel prize = Ui.Popup("WheelPrizePopup", ui, true, typeof(CanvasGroup));
            AnimationBonus anim = Get<AnimationBonus>(page);
            anim.bonus = page;
            anim.gasha = prize;
            // AnimationBonus and the wheel share the prize page's close button.
            anim.closeBtn = prize.closeButton;
            anim.light = (RectTransform)Ui.Image("Light", page.transform).transform;
            anim.light2 = (RectTransform)Ui.Image("Light2", page.transform).transform;
            GashaWheel wheel = anim.wheel = Ui.Image("Wheel", page.transform).gameObject.AddComponent<GashaWheel>();
            anim.img = (RectTransform)wheel.transform;
            // Both events are created fresh here, before anything subscribes.
            wheel.onWheelStopped = new GashaWheel.UnityIntEvent();
            wheel.weakSpin = new UnityEngine.Events.UnityEvent();
            wheel.bonusPopup = prize;
            wheel.closeBtn = prize.closeButton.gameObject;
            // Six prize sprites, wheelPrize1 to wheelPrize6.
            wheel.imgs = Sprites("wheelPrize", 6);
            wheel.textBonus = Ui.Text("BonusText", prize.transform, "Bonus!");
            wheel.imgBonus1 = Ui.Image("Bonus1", prize.transform);
            wheel.imgBonus2 = Ui.Image("Bonus2", prize.transform);
            Ui.On(prize.onPanelOpened, () => anim.SendMessage("AnimButtons")); // the prize animation's event: the game's bonus counts follow
            Ui.Button("SpinButton", page.transform, "Spin", wheel.StartWhell);
            Ui.Button("CloseButton", page.transform, "Close", anim.ClosePad);
            // A HUD button that opens the wheel page.
            Ui.Button("WheelButton", ui, "Wheel", () => page.OpenPanel(false));
        }
    }
}
