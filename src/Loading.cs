/*
 * Waits until the network answers, then sets up the AssetBundleManager and loads the first scene
 * from the scene bundle. Awake subscribes to download and interstitial events and starts Ping.
 * Ping keeps retrying until a ping completes, showing noInet in the meantime, and then starts
 * Load. Load runs Initialize and then loads either the menu scene or the game scene, depending on
 * whether the tutorial has been shown. A failed download reopens noInet and restarts Ping, which
 * leads to another Load.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using AssetBundles;

public class Loading : Main {

    public string sceneAssetBundle;
    public string[] scenesName;


    public PopupPanel noInet;

    protected override void Awake() {
        base.Awake();
        AssetBundleManager.onDownloadingFinish += OnDownloadingFinished;
        AMEvents.Ad.Interstitial.Finished += ShownInterstitial;
        AMEvents.Ad.Interstitial.VideoFinished += ShownInterstitial;
        StartCoroutine(Ping());
    }

    void OnDownloadingFinished(string bundleName, bool status) {
        // A false status means the download failed.
        if(!status) {
            noInet.OpenPanel(false);
            StartCoroutine(Ping());
        }
    }

    void ShownInterstitial() {
        canLoad = true;
    }

    /// <summary>
    /// The manager's and the ads' events are static, so removing these handlers stops calls into
    /// this object after it is destroyed, even if a level load is still in progress.
    /// </summary>
    void OnDestroy() {
        AssetBundleManager.onDownloadingFinish -= OnDownloadingFinished;
        AMEvents.Ad.Interstitial.Finished -= ShownInterstitial;
        AMEvents.Ad.Interstitial.VideoFinished -= ShownInterstitial;
        AssetBundleManager.onDownloadingProgress -= SetSliderValue;
        AssetBundleManager.onAnyAsyncOperation -= SetSliderValue;
    }

    [Tooltip("Progress from 0f to 1f")]
    public Slider progressUpdateSlider;

    private float sliderValueBeforeNextStep;

    IEnumerator Load() {

        if(progressUpdateSlider != null) {
            sliderValueBeforeNextStep = progressUpdateSlider.value;
        }

        yield return StartCoroutine(Initialize());

        if(BaseProfile.instance.TutorialShown) {
            // menuScene and gameScene are not declared here, so they come from Main.
            yield return StartCoroutine(InitializeLevelAsync(menuScene, false));
        }
        else {
            BaseProfile.instance.isClassic = true;
            // When the tutorial has not been shown, classic mode and level 100 are set before the
            // game scene loads, so that scene starts on that level.
            LevelManager.instance.currentLevel = 100;
            yield return StartCoroutine(InitializeLevelAsync(gameScene, false));
        }
    }

    // Always wait for initialization complete before you are trying to load any assets.
    protected IEnumerator Initialize() {

        // The source URL must be set before Initialize, because Initialize fetches from it.
        AssetBundleManager.SetSourceAssetBundleURL("https://assets.example/majong_classic/files/v9/AssetBundles/");

        var request = AssetBundleManager.Initialize();
        // A null request means there is nothing to wait for.
        if(request != null) {
            yield return StartCoroutine(request);
        }

    }

    public GameObject NoAdsPanel;

    protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive) {
        AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, isAdditive);
        // On a null request the method returns before subscribing, so no handler is left attached.
        if(request == null) {
            yield break;
        }


        // The progress handlers are attached only for the length of this load and removed right
        // after it.
        AssetBundleManager.onDownloadingProgress += SetSliderValue;
        AssetBundleManager.onAnyAsyncOperation += SetSliderValue;

        yield return StartCoroutine(request);

        AssetBundleManager.onDownloadingProgress -= SetSliderValue;
        AssetBundleManager.onAnyAsyncOperation -= SetSliderValue;


    }

    private void SetSliderValue(float value) {
    }

    IEnumerator Ping() {
        yield return new WaitForSeconds(3f);
        // The timeout is measured with timeSinceLevelLoad, starting from when this ping was
        // created.
        float pingStart = Time.timeSinceLevelLoad;
        Ping ping = new Ping("8.8.8.8");
        while(true) {
            if(ping.isDone) {
                if(noInet.isShowing)
                    noInet.ClosePanel();
                // break ends the loop, so each Ping run starts Load at most once.
                StartCoroutine(Load());
                break;
            }
            else {
                // After three seconds without a reply, the ping is discarded, noInet is opened if
                // it is not already showing, and a new ping starts after another three-second
                // pause.
                if(Time.timeSinceLevelLoad - pingStart > 3f) {
                    Debug.Log("NOT LOL");
                    ping.DestroyPing();
                    if(!noInet.isShowing)
                        noInet.OpenPanel(false);
                    yield return new WaitForSeconds(3f);
                    pingStart = Time.timeSinceLevelLoad;
                    ping = new Ping("8.8.8.8");
                }    
            }
            
            // The ping state is checked once per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    private void SetSliderValue(string bundleName, float value) {
        // Only progress for sceneAssetBundle moves the slider, whose value runs from 0 to 1
        // according to its tooltip.
        if(bundleName.Equals(sceneAssetBundle)) {
            if(progressUpdateSlider != null) {
                progressUpdateSlider.value = value;
            }
        }
    }

    // End.
}
