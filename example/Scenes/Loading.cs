// The Loading scene and the objects that live across scenes (made once, kept with DontDestroyOnLoad).
using UnityEngine;
using UnityEngine.UI;
using static Example.Ui;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Loading scene's title, progress slider and no-internet popup, then the shared
        /// objects if none exist yet.
        /// </summary>
        static void BuildLoading()
        {
            var loading = World("Loading").AddComponent<global::Loading>();
            Transform c = Scene();
            Text("Title", c, "Mahjong");
            loading.sceneAssetBundle = "scenes";
            loading.progressUpdateSlider = Slider("Progress", c);
            // Because no components are given, the popup gets only a PopupPanel and a close
            // button, and it starts inactive.
            loading.noInet = Popup("NoInternetPopup", c);
            Text("Text", loading.noInet.transform, "No internet connection. Retrying...");
            // BuildShared runs only while ShopCanvas.instance is null, so the shared roots are not
            // built again once that instance is set.
            if (ShopCanvas.instance == null) BuildShared();
        }

        /// <summary>
        /// Builds two canvases, UnityIAP and ShopCanvas, plus world objects for server checks,
        /// music and sounds, and marks all of them to survive scene loads.
        /// </summary>
        static void BuildShared()
        {
            // UnityIAP: the shop; its sixth child is the no-connection popup.
            GameObject iap = Go("UnityIAP", null, typeof(Canvas));
            var shop = iap.AddComponent<UnityIAPShop>();
            Transform t = iap.transform;
            // One call adds the shop popup script and a PopupAudioController before Ui.Popup looks
            // for a PopupPanel.
            PopupPanel shopPanel = Popup("ShopPopup", t, true, typeof(UnityIAPShopPopup), typeof(PopupAudioController));
            var shopPopup = shopPanel.GetComponent<UnityIAPShopPopup>();
            // Sets the shop popup's music behaviour to Pause; the settings panel in Menu uses Fade
            // instead.
            shopPanel.GetComponent<PopupAudioController>().musicBehaviour = PopupAudioController.AudioBehaviour.Pause;
            // Pack labels are index-aligned with the five buy buttons, prices and grid slots, so
            // packs[4] labels "Buy5".
            string[] packs = { "Hint x10", "Pair x10", "Undo x10", "Shuffle x10", "All x15" };
            shopPopup.buyButtons = new Button[5];
            shopPopup.prices = new Text[5];
            var grid = Go("Packs", shopPanel.transform, typeof(GridLayoutGroup)).AddComponent<DynamicGrid>();
            grid.label = Text("Title", shopPanel.transform, "Shop").rectTransform;
            grid.icons = new RectTransform[5];
            grid.text = new RectTransform[5];
            grid.buttons = new RectTransform[5];
            // Each pass fills slot i of four arrays: i = 0 gives button "Buy1" labelled "Hint
            // x10", a Price text, and an Icon with sprite "pack0".
            for (int i = 0; i < 5; i++)
            {
                Button b = shopPopup.buyButtons[i] = Button("Buy" + (i + 1), grid.transform, packs[i]);
                shopPopup.prices[i] = Text("Price", b.transform);
                grid.icons[i] = Image("Icon", b.transform, "pack" + i).rectTransform;
                // The grid's text slot and the shop's price slot hold the same Text's
                // RectTransform.
                grid.text[i] = shopPopup.prices[i].rectTransform;
                grid.buttons[i] = b.GetComponent<RectTransform>();
            }
            shop.shopPopup = shopPopup;
            // The purchase progress popup gets no close button, because closeButton is false.
            PopupPanel progress = Popup("PurchaseProgress", t, false, typeof(LoadingPopup));
            progress.GetComponent<LoadingPopup>().progressLabel = Text("Text", progress.transform, "Please wait...");
            Image("Rotator", progress.transform).gameObject.AddComponent<LoadingRotator>();
            shop.purchaseProgress = progress;
            PopupPanel removeAdsPanel = Popup("RemoveAdsPopup", t, true, typeof(RemoveAdsPopup));
            var removeAds = removeAdsPanel.GetComponent<RemoveAdsPopup>();
            removeAds.shop = shop;
            removeAds.price = Text("Price", removeAdsPanel.transform);
            On(removeAdsPanel.onOpenPanel, removeAds.OnOpenPanel);
            // A lambda has no method name of its own, so "BuyNonConsumable" is passed to On along
            // with it.
            On(Button("BuyButton", removeAdsPanel.transform, "Remove ads").onClick, () => shop.BuyNonConsumable(0), "BuyNonConsumable");
            On(Button("RestoreButton", removeAdsPanel.transform, "Restore purchases").onClick, removeAds.Restore);
            // This button sits inside the shop popup and opens the remove-ads popup through its
            // InvokeOpenPanel.
            Button removeAdsButton = Button("RemoveAdsButton", shopPanel.transform, "No ads", removeAdsPanel.InvokeOpenPanel);
            // proPayment receives the remove-ads button as its only freeObj entry.
            iap.AddComponent<proPayment>().freeObj = new[] { removeAdsButton.gameObject };
            Button getPro = Button("GetPro", t, "Get Pro");
            On(getPro.onClick, getPro.gameObject.AddComponent<GetPro>().OpenUrl);
            Button restore = Button("Restore", t, "Restore");
            On(restore.onClick, restore.gameObject.AddComponent<Restore>().RestorePurchases);
            // With closeButton false, this popup's OK button, kept as menuBtn, is its only button.
            PopupPanel noConnection = Popup("NoConnectionPopup", t, false, typeof(NoConnectioPopup));
            Text("Text", noConnection.transform, "No connection to the server");
            noConnection.GetComponent<NoConnectioPopup>().menuBtn = Button("MenuButton", noConnection.transform, "OK");

            // ShopCanvas: the popups PopUpController lists; its second child is the collections popup.
            GameObject sc = Go("ShopCanvas", null, typeof(Canvas));
            // ShopCanvas also carries PopUpController, DiceCheck and TouchController, and t points
            // at this canvas from here on.
            var shopCanvas = sc.AddComponent<ShopCanvas>();
            var pc = sc.AddComponent<PopUpController>();
            var diceCheck = sc.AddComponent<DiceCheck>();
            sc.AddComponent<TouchController>();
            t = sc.transform;

            PopupPanel ftPanel = Popup("FinalTournamentPopup", t, true, typeof(FinalTournamentPopup));
            var ft = ftPanel.GetComponent<FinalTournamentPopup>();
            PopupPanel cpPanel = Popup("CollectionPopup", t, true, typeof(CollectionPopup));
            var cp = cpPanel.GetComponent<CollectionPopup>();
            PopupPanel bpPanel = Popup("BonusPopUp", t, false, typeof(BonusPopUp));
            var bp = bpPanel.GetComponent<BonusPopUp>();
            // Ui.Popup returns the component found by GetComponent<PopupPanel>, so this cast works
            // only because DiceOpenPopUp is itself a PopupPanel, and no separate PopupPanel is
            // added; the same holds for achivePopUp.
            var dice = (DiceOpenPopUp)Popup("DiceOpenPopUp", t, true, typeof(DiceOpenPopUp));
            PopupPanel acPanel = Popup("AchivmentPanel", t, true, typeof(AchivmentController));
            var ac = acPanel.GetComponent<AchivmentController>();
            var achive = (achivePopUp)Popup("AchivePopUp", t, false, typeof(achivePopUp));

            // Final tournament: place, score, cards won; "complete" opens the bonus (gift) popup.
            Transform f = ftPanel.transform;
            ft.Name = Text("Name", f);
            ft.ScoreText = Text("Score", f);
            ft.placeText = Text("Place", f);
            ft.cardsContainer = Go("Cards", f).GetComponent<RectTransform>();
            ft.card = Image("Card", ft.cardsContainer);
            ft.cardsImgs = Sprites("card", 8);
            ft.complete = Button("CompleteButton", f, "Get");
            ft.collection = Button("ToCollectionButton", f, "Collection");
            // Persistent listeners run in the order they were added, so a click first closes the
            // tournament popup and then shows the collection.
            On(ft.collection.onClick, ftPanel.ClosePanel);
            On(ft.collection.onClick, cp.Show);
            ft.collectionPopup = cpPanel;
            ft.Gift = bpPanel;
            ft.canvas = shopCanvas;
            // The tournament popup and ShopCanvas hold references to each other.
            shopCanvas.tournament = ft;

            // Collection: eight cards with counts; "get" opens the next tile set.
            Transform cpt = cpPanel.transform;
            Transform cards = Go("Cards", cpt).transform;
            cp.cards = new Card[8];
            // Cards are named one-based but use zero-based sprites: i = 0 gives "Card1" with
            // sprite "card0", and each count starts as "0".
            for (int i = 0; i < 8; i++)
            {
                cp.cards[i] = Image("Card" + (i + 1), cards, "card" + i).gameObject.AddComponent<Card>();
                cp.cards[i].num = Text("Num", cp.cards[i].transform, "0");
            }
            cp.getButton = Button("GetButton", cpt, "Get tiles");
            cp.imgLockImg = Image("Lock", cp.getButton.transform);
            cp.infoBtn = Button("InfoButton", cpt, "?");
            GameObject anim = Image("GetDiceAnim", cpt).gameObject;
            // The get-tiles animation object starts hidden, and its OK button closes the
            // collection popup.
            anim.SetActive(false);
            cp.controller = anim.AddComponent<Animator>();
            cp.controller.clipEvents["Close"] = new[] { "Close" };
            anim.AddComponent<AnimGetNewDice>();
            cp.tile = Image("Tile", anim.transform);
            cp.type = Image("Type", anim.transform);
            On(Button("OkButton", anim.transform, "OK").onClick, cp.Close);
            cp.tileBack = Sprites("tileBack", 5);
            cp.tileType = Sprites("tileType", 5);
            On(cpPanel.onOpenPanel, cp.OnOpen);
            On(cpPanel.onClosePanel, cp.OnClose);

            // Bonus popup: the won cards fly to the collection button.
            bp.timerTween = 0.5f;
            // The Card child made under parentObj on the next line is the bonus popup's cloneObj;
            // the tween time was set to 0.5 just above.
            bp.parentObj = Go("Cards", bpPanel.transform);
            bp.cloneObj = Image("Card", bp.parentObj.transform).gameObject;
            bp.ClickToGet = Button("GetButton", bpPanel.transform, "Take");
            // The bonus popup's own OnClosePanel is called whenever its panel closes.
            On(bpPanel.onClosePanel, bp.OnClosePanel);

            // New tile set / tutorial popup.
            dice.TextOpend = Text("Title", dice.transform);
            dice.maskDice = Go("DiceMask", dice.transform);
            dice.Dice = Image("Dice", dice.maskDice.transform);
            dice.imgOnTheDice = Image("OnTheDice", dice.maskDice.transform);
            // The popup holds two masks, one for a new tile set and one for the tutorial text, and
            // each has its own background sprite assigned below.
            dice.maskTutor = Go("TutorMask", dice.transform);
            Text("Text", dice.maskTutor.transform, "Collect cards in the daily tournament to open new tile sets.");
            On(Button("YouTubeButton", dice.maskTutor.transform, "Video").onClick, dice.BtnYouTube);
            dice.spriteForDice = Sprite("diceBack");
            dice.spriteForTutor = Sprite("tutorBack");
            // DiceCheck on ShopCanvas gets this popup as its target.
            diceCheck.popUp = dice;

            // Achievements panel: a row template filled on the first open.
            Transform at = acPanel.transform;
            GameObject content = Go("Content", at);
            // A single row is built under Content and handed to the controller as ContentObject,
            // while Content itself goes in as ScrollContent.
            var row = Image("Achivment", content.transform).gameObject.AddComponent<acivmentContent>();
            row.name = Text("Name", row.transform);
            row.discription = Text("Description", row.transform);
            row.sliderProgress = Slider("Progress", row.transform);
            // The progress slider is display-only, and the check mark and the four gift slots
            // start inactive.
            row.sliderProgress.interactable = false;
            row.textSliderProgress = Text("Percent", row.transform);
            row.imgCheck = Image("Check", row.transform).gameObject;
            row.imgCheck.SetActive(false);
            row.objGift = new GameObject[4];
            row.imgGift = new Image[4];
            row.countGift = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                row.objGift[i] = Go("Gift" + (i + 1), row.transform);
                row.objGift[i].SetActive(false);
                row.imgGift[i] = Image("Icon", row.objGift[i].transform);
                row.countGift[i] = Text("Count", row.objGift[i].transform);
            }
            // Set writes these fields by reflection, searching AchivmentController and then its
            // base types, and throws ArgumentException if no type in the chain has the named
            // field.
            Set(ac, "ContentObject", row.gameObject);
            Set(ac, "ScrollContent", content);
            Set(ac, "Scroll", Add<Scrollbar>("Scrollbar", at));
            On(acPanel.onOpenPanel, ac.OnOpenPanel);

            achive.nameAchive = Text("Name", achive.transform);

            // PopUpController gets references to seven popups built above; the no-connection one
            // comes from the UnityIAP canvas.
            pc.CollectionPanel = cp;
            pc.DicePanel = dice;
            pc.FinalTournamentPanel = ft;
            pc.NoConnectionPanel = noConnection.GetComponent<NoConnectioPopup>();
            pc.AchivmentPanel = ac;
            pc.ShowAchivmentPanel = achive;
            pc.BonusPanel = bp;

            // Server clients, ad timer, music and the sounds found by name.
            var blitzChecker = World("BlitzChecker").AddComponent<BlitzChecker>();
            blitzChecker.final = ft;
            // Music loops, and RandomMusic is given two clips, Music1 and Music2.
            GameObject music = World("Music", null, typeof(AudioSource), typeof(NTMusic));
            music.GetComponent<AudioSource>().loop = true;
            music.AddComponent<RandomMusic>().clips = new[] { Clip("Music1"), Clip("Music2") };
            GameObject sounds = World("Sounds");
            // Fifteen sound objects are made under Sounds, each named after its clip and holding
            // an AudioSource and an NTSound.
            foreach (string s in new[] { "TileTap1", "TileTap2", "TileTap3", "Remove1", "Remove2", "Bonus1", "Bonus2", "Bonus3", "Bonus4",
                                         "Win1", "Win2", "Win3", "Lose", "LoseMultiplyer", "Card" })
                World(s, sounds.transform, typeof(AudioSource)).AddComponent<NTSound>().clip = Clip(s);
            // Finds the "Card" sound made by the loop above; if that name is dropped from the
            // list, Find returns null and GetComponent then throws.
            ft.cardSnd = sounds.transform.Find("Card").GetComponent<NTSound>();
            // DontDestroyOnLoad applies to root objects, and all eight here have no parent,
            // including Checker, Date and TimerBanner, which are created inline.
            foreach (GameObject root in new[] { iap, sc, music, sounds, World("Checker", null, typeof(Checker)), World("Date", null, typeof(Date)),
                                                World("TimerBanner", null, typeof(TimerBanner)), blitzChecker.gameObject })
                Object.DontDestroyOnLoad(root);
        }

        /// <summary>
        /// Each clip is one second long: 44100 samples at 44100 Hz, one channel, not streamed.
        /// </summary>
        static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
    }
}
