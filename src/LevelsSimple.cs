/*
 * Level-select screen using a fixed array of buttons, where a button's position in the array is
 * its level index. It tells LevelManager how many levels there are, enables each button from the
 * saved availability of its level, and a click stores the index as the current level before
 * loading the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsSimple : Main {
    [Header ( "Levels Simple" )]
    public bool allAvaliable;
    public Button[] levelButtons;

    private Level level;
    private Image[] childrenImages;
    private Color c;
    private CanvasGroup cg;
    [Range(0, 1f)]
    public float disabledAlpha = 0.5f;


    #region Mono

    void Start () {
        SetupLevelManager ();
        SetInteractable ();

        if ( Application.isPlaying ) {
            for ( int i = 0 ; i < levelButtons.Length ; ++i ) {
                if ( levelButtons[i] != null ) {
                    // Copied on each pass so every listener keeps its own index; capturing i would
                    // make all listeners share one variable that ends at Length.
                    int index = i;
                    // Clears listeners added earlier, for example in the inspector, so one click
                    // triggers only this handler.
                    levelButtons[i].onClick.RemoveAllListeners ();
                    levelButtons[i].onClick.AddListener ( () => { OnLevelButtonClick ( index ); } );
                }
            }
        }
    }

    #endregion

    #region Methods

    public void OnLevelButtonClick(int levelIndex )
    {
        // Set before loading so the game scene starts on the chosen level.
        LevelManager.instance.currentLevel = levelIndex;
        LoadSceneS(gameScene, false);
    }

    public void SetupLevelManager() {
        // A null or empty array leaves levelsTotal unchanged.
        if ( levelButtons != null && levelButtons.Length > 0 ) {
            LevelManager.instance.levelsTotal = levelButtons.Length;
        }
    }

    public void SetInteractable () {
        for ( int i = 0 ; i < levelButtons.Length ; ++i ) {
            if ( levelButtons[i] != null ) {
                level = LevelManager.instance.GetLevelPrefs(i);

                // Any one of the three opens the button; allAvaliable or Main.unlock opens every
                // button.
                levelButtons[i].interactable = level.available || allAvaliable || Main.unlock;
                // A CanvasGroup fades the button and its children together; a locked button with
                // the default disabledAlpha shows at half opacity.
                GetOrAddCanvasGroup(levelButtons[i].gameObject).alpha = levelButtons[i].interactable? 1f : disabledAlpha;
            }
        }
    }

    private CanvasGroup GetOrAddCanvasGroup( GameObject go )
    {
        // Reuses an existing CanvasGroup so repeated calls never stack extra components.
        cg = go.GetComponent<CanvasGroup>();
        if ( cg == null ) {
            cg = go.AddComponent<CanvasGroup>();
        }
        return cg;
    }

    #endregion
}
