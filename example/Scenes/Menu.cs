// The dummy loading scene, the Menu (server login, mode choice, settings) and the Mode scene.
using UnityEngine;
using UnityEngine.UI;
using static Example.Ui;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the dummy loading scene: a Dummy with a "Loading" label, a progress bar and a
        /// rotating image.
        /// </summary>
        static void BuildDummy()
        {
            var dummy = World("Dummy").AddComponent<global::Dummy>();
            Transform c = Scene();
            dummy.progressLabel = Text("Progress", c, "Loading");
            dummy.progressBar = Slider("ProgressBar", c);
            Image("Rotator", c).gameObject.AddComponent<LoadingRotator>();
        }

        /// <summary>
        /// Builds the Menu: Menu, Registration and ChoiseMode on world objects, then under the
        /// canvas the mode buttons, menu buttons, settings popup and ChoiseMode's popups.
        /// </summary>
        static void BuildMenu()
        {
            var menu = World("Menu").AddComponent<global::Menu>();
            World("Registration", null, typeof(Registration));
            var choise = World("ChoiseMode").AddComponent<ChoiseMode>();
            Transform c = Scene();
            GameObject snow = Image("Snow", c).gameObject;
            // The snow image starts hidden and is HolidayUIChanger's only object; its image and
            // sprite lists are empty.
            snow.SetActive(false);
            var holiday = c.gameObject.AddComponent<HolidayUIChanger>();
            holiday.gos = new[] { snow };
            holiday.images = new Image[0];
            holiday.sprites = new Sprite[0];

            // Classic and blitz (ChoiseMode), the Mode scene, achievements, collection, shop, settings.
            choise.classic = Button("ClassicButton", c, "Classic");
            // GetComponentInChildren finds the "Text" label that Ui.Button made, since the button
            // object itself holds no Text.
            choise.classicText = choise.classic.GetComponentInChildren<Text>();
            choise.blitzObj = Go("BlitzGroup", c);
            choise.blitz = Button("BlitzButton", choise.blitzObj.transform, "Blitz");
            choise.blitzText = choise.blitz.GetComponentInChildren<Text>();
            choise.onTheBtn = Image("Shine", choise.blitzObj.transform).gameObject;
            choise.onTheBtn.AddComponent<Round>();
            // Opens the Mode scene through Main.LoadSceneS; the name is passed to On because the
            // call is a lambda.
            On(Button("ModeButton", c, "Modes").onClick, () => Main.LoadSceneS("Mode", true), "LoadSceneS");
            Button achievements = Button("AchievementsButton", c, "Achievements", choise.OpenAchiv);
            // The achievements button starts non-interactable with its image hidden.
            achievements.interactable = false;
            achievements.image.enabled = false;
            achievements.gameObject.AddComponent<BtnAchivment>();
            CollectionButton(c);
            Button shopButton = Button("ShopButton", c, "Shop");
            shopButton.gameObject.AddComponent<ShopBtnScript>();
            // Shop wiring runs only when a UnityIAPShop instance already exists, as it does after
            // the Loading scene has built the shared objects.
            if (UnityIAPShop.instance != null)
            {
                PopupPanel shop = UnityIAPShop.instance.shopPopup.panel;
                shopButton.gameObject.AddComponent<OpenCloseShop>().shop = shop;
                On(shopButton.onClick, shop.InvokeOpenPanel);
                // Child 2 of the UnityIAP object from BuildShared is RemoveAdsPopup, after
                // ShopPopup (0) and PurchaseProgress (1); reordering those children there changes
                // what this button opens.
                Button("RemoveAdsButton", c, "No ads", UnityIAPShop.instance.transform.GetChild(2).GetComponent<PopupPanel>().InvokeOpenPanel);
            }
            menu.settingsButton = Button("SettingsButton", c, "Settings");
            menu.settingsButton.gameObject.AddComponent<Animator>();

            // Settings: sound and music sliders, their on/off buttons; music fades while it shows.
            PopupPanel sound = Popup("SoundPanel", c, true, typeof(SoundPanel), typeof(SettingsPopup), typeof(PopupAudioController));
            // The settings popup carries SoundPanel, SettingsPopup and PopupAudioController, and
            // menu.soundPanel keeps its PopupPanel.
            menu.soundPanel = sound;
            var sp = sound.GetComponent<SoundPanel>();
            sp.soundSlider = Slider("SoundSlider", sound.transform);
            sp.musicSlider = Slider("MusicSlider", sound.transform);
            // Each pair links an on/off button to its slider: "SoundButton", labelled "Sound", to
            // soundSlider, and "MusicButton" to musicSlider.
            foreach (var (name, slider) in new[] { ("SoundButton", sp.soundSlider), ("MusicButton", sp.musicSlider) })
            {
                Button b = Button(name, sound.transform, name == "SoundButton" ? "Sound" : "Music");
                var bs = b.gameObject.AddComponent<ButtonSound>();
                bs.slider = slider;
                On(b.onClick, bs.OnClick);
            }
            var settings = sound.GetComponent<SettingsPopup>();
            // SettingsPopup gets empty arrays for pack toggles, previews and lockers, and its
            // button field is the shop button.
            settings.packTypeButtons = new Toggle[0];
            settings.tilePreviews = new Image[0];
            settings.lockerButtons = new Button[0];
            settings.button = shopButton.gameObject;
            On(sound.onOpenPanel, sp.OnOpenSoundPanel);
            // Both open handlers run in order on each opening: SoundPanel's first, then
            // SettingsPopup's.
            On(sound.onOpenPanel, settings.OnOpenSettings);
            var audio = sound.GetComponent<PopupAudioController>();
            audio.musicBehaviour = PopupAudioController.AudioBehaviour.Fade;
            // While the settings popup shows, music follows the Fade behaviour with musicVolume
            // 0.3.
            audio.musicVolume = 0.3f;
            Button info = Button("InfoButton", sound.transform, "?");
            On(info.onClick, info.gameObject.AddComponent<lockSettingsBtn>().infoListener);

            // ChoiseMode's popups and its first-launch fade.
            choise.fade = Image("Fade", c).gameObject;
            // The no-internet and bad-version popups have only a text and the default close
            // button; the loading popup has no close button.
            choise.noInet = Popup("NoInternetPopup", c);
            Text("Text", choise.noInet.transform, "No internet connection");
            choise.badVersion = Popup("BadVersionPopup", c);
            Text("Text", choise.badVersion.transform, "Please update the game to play the tournament");
            choise.loading = Popup("LoadingPopup", c, false, typeof(LoadingPopup));
            choise.loading.GetComponent<LoadingPopup>().progressLabel = Text("Text", choise.loading.transform, "Loading");
        }

        /// <summary>The "CollectionButton" (Menu, Blitz) that opens the collection; the bonus popup flies cards to it.</summary>
        static void CollectionButton(Transform parent)
        {
            // Builds a non-interactable collection button with an Animator and a CollectionBtn
            // whose sys is a ParticleSystem on a child world object.
            Button b = Button("CollectionButton", parent, "Collection");
            b.interactable = false;
            b.gameObject.AddComponent<Animator>();
            b.gameObject.AddComponent<CollectionBtn>().sys = World("Particles", b.transform).AddComponent<ParticleSystem>();
        }

        static void BuildMode()
        {
            // Builds the Mode scene: two mode toggles that share one ToggleGroup.
            var mode = World("Mode").AddComponent<global::Mode>();
            Transform c = Scene();
            ToggleGroup group = Add<ToggleGroup>("Modes", c);
            mode.classicButton = ModeToggle("ClassicToggle", c, "Classic", group);
            mode.timemodButton = ModeToggle("TimeModeToggle", c, "Time mode", group);
        }

        static Toggle ModeToggle(string name, Transform parent, string label, ToggleGroup group)
        {
            // The toggle starts off with no change handler, and the group ties it to the other
            // mode toggle.
            Toggle t = Toggle(name, parent, label, false, null, group);
            var color = t.GetComponentInChildren<Text>().gameObject.AddComponent<ToggleTextColor>();
            color.toggleOn = Color.white;
            color.toggleOff = Color.gray;
            // The label's ToggleTextColor receives every value change, with white set for on and
            // gray for off.
            On(t.onValueChanged, color.ChangeColor);
            return t;
        }
    }
}
