/*
 * Loading scene that, on Start, prepares the asset bundle manager and then loads the scene named
 * by sceneToLoad from the "scenes" bundle, logging how long that took. While it exists it holds an
 * empty back action, added in Awake and removed in OnDestroy. LoadNewLevel loads sceneToLoad
 * directly through Unity and shows a progress bar and a percentage label.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;

public class Dummy : Main {
    [Header ( "Dummy" )]
    public UnityEngine.UI.Slider progressBar;
    public UnityEngine.UI.Text   progressLabel;
    
    public string loadingLocalizationKey = @"loading";
    
    private string loadingText;
    
    protected override void Awake () {
       base.Awake ();

       // Paired with RemoveBackAction in OnDestroy so the back actions stay balanced across the
       // scene change.
       Main.AddEmptyBackAction();
       
       // Looked up once here, so the per-frame label update only joins strings.
       loadingText = Localization.GetText(loadingLocalizationKey);
    }
    
    private IEnumerator Start () {
      // A null or empty sceneToLoad leaves this scene idle. The manifest must finish loading
      // before the level request, which is why the two coroutines are awaited one after the other.
      if ( sceneToLoad != null && sceneToLoad != string.Empty ) {
            yield return StartCoroutine ( Initialize () );
            yield return StartCoroutine ( InitializeLevelAsync ( sceneToLoad, false ) );
        }
    }
    
    private IEnumerator LoadNewLevel () {
        yield return null;

        AsyncOperation async = Application.LoadLevelAsync ( sceneToLoad );

        while ( !async.isDone ) {
            if ( progressLabel != null ) {
                // Progress is truncated, not rounded: 0.456 shows as "45%".
                progressLabel.text = loadingText + " " + ( (int)( async.progress * 100 ) ).ToString () + "%";
            }
            if ( progressBar != null ) {
                progressBar.value = async.progress;
            }
            yield return null;
        }

        // The loop ends on isDone without one more update, so the full bar and "100%" are set
        // here.
        if ( progressLabel != null ) {
            progressLabel.text = loadingText + " 100%";
        }
        if ( progressBar != null ) {
            progressBar.value = 1f;
        }
    }

    protected override void OnDestroy ()
    {
       base.OnDestroy();
       Main.RemoveBackAction();
    }

    protected IEnumerator Initialize()
        {
        // Set the location from where asset bundles are downloaded.
        AssetBundleManager.SetSourceAssetBundleURL("http://assets.example/majong_classic/files/v9/AssetBundles/");
        
        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        // A null request means there is nothing to wait for, and the coroutine ends at once.
        if (request != null)
            yield return StartCoroutine(request);
        }
    
                 protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive)
        {
            // realtimeSinceStartup ignores timeScale, so the elapsed time is correct even if the
            // game is paused.
            float startTime = Time.realtimeSinceStartup;
                        AssetBundleLoadOperation request =
            AssetBundleManager.LoadLevelAsync("scenes", levelName, isAdditive);
            // A null operation ends the coroutine without loading anything or logging.
            if (request == null)
                yield break;
            yield return StartCoroutine(request);


            // Calculate and display the elapsed time.
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            Debug.Log("Finished loading scene " + levelName + " in " + elapsedTime + " seconds");
        }
}
