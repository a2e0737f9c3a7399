/*
 * Level-select screen built around a grid of level buttons. It caches the enclosing scroll rect,
 * shows the player's star count from MahjongLevelButton, and hides the hideObjectsInPro objects
 * when the build is not pro. AddLevelButton creates one MahjongLevelButton for a level index
 * inside the grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsGrid : Main {
    [Header ( "Levels Mahjong" )]
    public Sprite[] previews;
    public Sprite[] miniBack;

    [Header ( "Levels Grid" )]
    public GridLayoutGroup grid;
    public GameObject      buttonPrefab;
    public HorizontalScrollSnap scrollView;
    private ScrollRect scroll;
    public GameObject[] hideObjectsInPro;
    public Text numStars;

    protected override void Awake () {
        base.Awake ();
        // Finds the grid's nearest parent ScrollRect once.
        scroll = grid.GetComponentInParent<ScrollRect> ();
    }

    protected override void Start () {
        base.Start ();
        numStars.text = "x "+ MahjongLevelButton.numStars;
        // Hides these objects when Main.isPro is false.
        if (!Main.isPro) {
            foreach (GameObject go in hideObjectsInPro) {
                go.SetActive(false);
            }
        }
    }

    public void RespawnButtons () {
    }
    protected virtual void AddLevelButton (int levelIndex) {
        if ( buttonPrefab == null) {
            return;
        }
        var go = Instantiate (buttonPrefab);
        // Passing false for worldPositionStays keeps the prefab's local layout values under the
        // grid.
        go.transform.SetParent (grid.transform, false);
        go.transform.SetSiblingIndex (levelIndex);

        // The name counts from levelOffsetMode, while Init gets the full index; levelIndex 25 with
        // an offset of 20 becomes "LevelButton5".
        go.name = "LevelButton" + (levelIndex - Main.levelOffsetMode);
        var lb = go.GetComponent<MahjongLevelButton> ();
        lb.Init(levelIndex);
    }


    public void OnSwipeLeft()
    {
    }
    public void OnSwipeRight()
    {
    }

    public void TweenScrollRect(float normPosition)
    {
    }
}
