/*
 * Runs the in-game scene's pause and finish dialogs. Start wires the back button to pause, the
 * pause and finish buttons to leaving or replaying, and ad events to pause; OnDestroy unhooks the
 * ad events and clears the static instance. Two flags, isPauseInvoked and isFinishInvoked, keep
 * pause and finish from overlapping: each is set when its dialog is requested and cleared when its
 * panel closes. InvokeFinish fills the finish dialog, plays a sound and logs the result, then
 * ShowFinish opens it after the given delay.
 */
using UnityEngine;

public class Game : Main {
    public static Game instance
    {
       // Set in Awake and reset to null in OnDestroy, so outside a running game scene this returns
       // null.
       get {
             return _instance;
       }
    }
    
    private static Game _instance;


    [Header ( "Dialogs" )]
    public PopupPanel finishPopup;
    public PopupPanel pausePopup;
    public PopupPanel endPopup;

    private bool      started;
    protected bool    isPauseInvoked;
    protected bool    isFinishInvoked;
    private bool      thisSuccess;

    protected override void Awake ()
    {
       base.Awake();
       _instance = this;
    }

    protected override void Start () {
        base.Start ();

        // A back press asks for a pause with no delay; InvokePause ignores it while a dialog is
        // pending or before the tutorial has been shown.
        AddBackAction( () => { InvokePause(0); } );

        pausePopup.GetButton ( "MenuButton" ).onClick.AddListener ( () =>
                                                                    {
                                                                            // The menu and replay handlers both call
                                                                            // RemoveBackAction twice before leaving, clearing
                                                                            // the pause action added just above and one more
                                                                            // entry.
                                                                            RemoveBackAction();
                                                                            RemoveBackAction();
                                                                        
                                                                       ExecuteBackActionS();
                                                                    } );

        pausePopup.GetButton("ReplayButton").onClick.AddListener( () =>
                                                                  {
                                                                      // Set before the current scene is reloaded by name,
                                                                      // so the reloaded game can read it.
                                                                      MajongGame.replay = true;
                                                                      RemoveBackAction();
                                                                      RemoveBackAction();
                                                                          
                                                                     LoadSceneS(Application.loadedLevelName, false);
                                                                  } );

        // Opening the finish dialog removes two back actions, the same as the menu and replay
        // handlers do.
        finishPopup.onOpenPanel.AddListener ( () => { RemoveBackAction();RemoveBackAction(); } );

        finishPopup.GetComponent<FinishPopup> ().menuButton.onClick.AddListener ( ExecuteBackActionS);

        // Clearing the flags on close lets the next pause or finish request through; without these
        // listeners, every later request in the scene would be ignored.
        pausePopup.onPanelClosed.AddListener ( () => { isPauseInvoked = false; } );
        finishPopup.onPanelClosed.AddListener ( () => { isFinishInvoked = false; } );

        LevelManager.instance.currentLevelPrefs.visited = true;
        FenriVo.EventManager.StartLevel ( "Game/lvl" + LevelManager.instance.currentLevel, BaseProfile.instance.isClassic ? "classic" : "blitz" );

        // Banner clicks and interstitial impressions both go to PauseByBanner. These subscriptions
        // are undone in OnDestroy so the events never call into a destroyed Game.
        AMEvents.Ad.Banner.Click         += PauseByBanner;
        AMEvents.Ad.Interstitial.Impression += PauseByBanner;

        started = true;
    }

    protected override void OnDestroy () {
        base.OnDestroy ();
        _instance = null;

        AMEvents.Ad.Banner.Click         -= PauseByBanner;
        AMEvents.Ad.Interstitial.Impression -= PauseByBanner;
    }

    void OnApplicationFocus ( bool focus )
    {
        if ( !focus )
        {
            // No automatic pause happens before the tutorial has been shown.
            if ( !BaseProfile.instance.TutorialShown )
            {
                return;
            }

            // Pauses only when no dialog is showing or pending, and only when a UnityIAPShop
            // instance exists with its shop popup closed; with no shop instance, losing focus does
            // not pause. This path opens the panel without setting isPauseInvoked.
            if ( !endPopup.isShowing && !isPauseInvoked && !isFinishInvoked && !pausePopup.isShowing && !finishPopup.isShowing && UnityIAPShop.instance != null && !UnityIAPShop.instance.shopPopup.panel.isShowing )
            {
                pausePopup.OpenPanel(true);
            } else {

            }
        }
    }

    private void PauseByBanner () {
        // Same guard as on focus loss, except that a missing shop instance does not block the
        // pause here.
        if ( endPopup.isShowing || pausePopup.isShowing || finishPopup.isShowing || isPauseInvoked || isFinishInvoked || ( UnityIAPShop.instance != null && UnityIAPShop.instance.shopPopup.panel.isShowing ) ) {
            return;
        }
        isPauseInvoked = true;
        pausePopup.OpenPanel (true);
    }

    //Pause when quiting to menu
    public void InvokePause(float delay )
    {
        if ( isPauseInvoked || isFinishInvoked || !BaseProfile.instance.TutorialShown ) {
            return;
        }
        isPauseInvoked = true;
        // Invoke calls by method name after the delay in seconds, so renaming ShowPause would make
        // the call silently do nothing.
        Invoke("ShowPause", delay);
    }

    public void InvokeFinish(float delay, bool success = false)
    {
        // Once either request is pending, further finish requests are dropped, so the first result
        // wins.
        if ( isFinishInvoked || isPauseInvoked ) {
            return;
        }
        isFinishInvoked = true;
        LoadFinishData(success);
        // Random.Range with ints excludes the upper bound, so a win plays Win1, Win2 or Win3 and a
        // loss plays Lose.
        NTSound.GetSound(success ? ("Win" + Random.Range(1, 4)) : "Lose").Play();
        
        if (success)
        {
            FenriVo.EventManager.LevelWin ( "Game/lvl" + LevelManager.instance.currentLevel, BaseProfile.instance.isClassic ? "classic" : "blitz" );
        }
        else
        {
            FenriVo.EventManager.LevelLose ( "Game/lvl" + LevelManager.instance.currentLevel, BaseProfile.instance.isClassic ? "classic" : "blitz" );
        }
        thisSuccess = success;
        Invoke("ShowFinish", delay);
    }

    /// <summary>
    /// Configures the first component found on finishPopup, checking StarFinishPopup, then
    /// RecordFinishPopup, then FinishPopup; the rest are ignored. Subclasses can override it to
    /// supply other data.
    /// </summary>
    protected virtual void LoadFinishData(bool success)
    {
        StarFinishPopup sp = finishPopup.GetComponent<StarFinishPopup>();
        if (sp)
        {
            sp.Configure(success, BaseProfile.instance.stars);
            return;
        }

        RecordFinishPopup rp = finishPopup.GetComponent<RecordFinishPopup>();
        if (rp)
       {
            rp.Configure(success, BaseProfile.instance.score, BaseProfile.instance.highscore);
            return;
        }

        FinishPopup fp = finishPopup.GetComponent<FinishPopup>();
        if (fp)
        {
            fp.Configure(success);
        }
    }

    public void ShowPause()
	{
        if ( endPopup.isShowing || pausePopup.isShowing || finishPopup.isShowing ) {
            return;
        }
        // Set again here because ShowPause can also be called directly, not only through
        // InvokePause.
        isPauseInvoked = true;

       pausePopup.OpenPanel(false);
	}
    public void ShowFinish()
    {
        Debug.Log(pausePopup.isShowing);
        // Does nothing while the pause or finish panel is already open.
        if ( pausePopup.isShowing || finishPopup.isShowing ) {
            return;
        }
        isFinishInvoked = true;


       finishPopup.OpenPanel(false);
    }
}
