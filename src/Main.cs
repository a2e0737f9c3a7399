/*
 * Base of every scene's main script. Awake makes it the current scene's instance and starts the
 * scene with an empty back stack; Start pushes the scene's own back action (quit in the menu,
 * elsewhere back to the menu) and Update runs the top action on Escape. The static build settings
 * come from a PelraLia snapshot. LoadSceneS goes to a scene through the "dummy" loading scene,
 * after an interstitial when one is asked for and allowed.
 */
using System;
using System.Collections.Generic;
using DraviRa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {
    public static Main instance;

    private static readonly PelraLia build = new PelraLia();
    public static string payment { get { return build.payment; } }
    public static bool isPro { get { return build.payment == "pro"; } }
    public static bool unlock { get { return build.unlock; } }
    public static string platform { get { return build.platform; } }
    public static string innerID { get { return build.innerID; } }
    public static bool hasBanner { get { return build.hasBanner; } }

    // This build holds a single level pack, so levels are not shifted.
    public static readonly int levelOffset = 0;
    public static readonly int levelOffsetMode = 0;

    public static string sceneToLoad;
    public static bool canLoad;
    public static PopupPanel CollectionsPopup;

    [Header ( "Main" )]
    public string menuScene = "Menu";
    public string gameScene = "Game";

    private static readonly List<Action> backActions = new List<Action>();
    private static int loadFrame = -1;

    protected virtual void Awake () {
        instance = this;
        backActions.Clear();
    }

    protected virtual void Start () {
        loadFrame = -1;
        if (SceneManager.GetActiveScene().name == menuScene) {
            AddBackAction(() => { Application.Quit(); });
        }
        else {
            AddBackAction(() => { LoadSceneS(menuScene, true); });
        }
    }

    protected virtual void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ExecuteBackActionS();
        }
    }

    protected virtual void OnDestroy () {
        if (instance == this) {
            instance = null;
        }
    }

    /// <summary>
    /// Loads scene through the dummy scene; within one frame only the first request counts.
    /// </summary>
    public static void LoadSceneS (string scene, bool showInterstitial) {
        if (loadFrame == Time.frameCount) {
            return;
        }
        loadFrame = Time.frameCount;
        sceneToLoad = scene;
        TimerBanner banner = TimerBanner.instance;
        if (showInterstitial && banner != null && banner.OpenBanner && !BaseProfile.instance.removeAds) {
            banner.OpenBanner = false;
            TimerBanner.TryShowInterstitial();
        }
        SceneManager.LoadScene("dummy");
    }

    public static void AddBackAction (Action action) {
        backActions.Add(action);
    }

    public static void AddEmptyBackAction () {
        backActions.Add(() => { });
    }

    public static void RemoveBackAction () {
        if (backActions.Count > 0) {
            backActions.RemoveAt(backActions.Count - 1);
        }
    }

    // Takes off one given action wherever it is in the stack (a popup closing).
    public static void RemoveBackAction (Action action) {
        int i = backActions.LastIndexOf(action);
        if (i >= 0) {
            backActions.RemoveAt(i);
        }
    }

    public static void ExecuteBackActionS () {
        if (backActions.Count > 0) {
            backActions[backActions.Count - 1]();
        }
    }

    public void buttonEvent (string name) {
        FennoLia.EventManager.ButtonClick(name);
    }

    public void customEvent (string eventName, string key, string value) {
        FennoLia.EventManager.Custom(eventName, new Dictionary<string, string> { { key, value } });
    }
}
