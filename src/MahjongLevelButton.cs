/*
 * Drives one level-select button from the level's saved progress. Start reads the level index from
 * the object's name and calls Init, which sets the lock, stars, preview and best time. Start then
 * swaps the click handlers so that a click starts a delayed scene load, while a click on the
 * locker opens the reward popup for this level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MahjongLevelButton : MonoBehaviour
{
    //Start Reward popup
    public RewardPopup RewardPopup;
    //End Reward popup

    [Header("Images")]
    public Image backMini;
    public Image preview;
    public GameObject locker;

    public Sprite[] previews;

    [Header("Text")]
    public Text number;

    [Header("Stars")]
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    //Start number of stars of one level
    [Header("Num Stars")]
    public Text NumStars;
    //End number of stars of one level

    [HideInInspector]
    public Button button;
    public int levelIndex = -1;
    /// <summary>
    /// Adds up the stars of levels 0 to 98 again on every read.
    /// </summary>
    public static int numStars
    {
        get
        {
            int n = 0;
            for (int i = 0; i < 99; i++)
            {
                n += LevelManager.instance.GetLevelPrefs(i).stars;
            }

            return n;
        }
    }
    private int _stars = 0;
    public int stars
    {
        get { return _stars; }
        // The value is clamped to 0–3 before it is shown, so 5 shows three stars.
        set { _stars = Mathf.Clamp(value, 0, 3); SetStars(_stars); }
    }

    private bool _aval = false;

    //Start Best Time
    [Header("BestTime")]
    public GameObject BestTime;
    public Text bestTime;
    //End Best Time

    public bool avaliable
    {
        get { return _aval; }
        set { _aval = value; locker.SetActive(!value); button.interactable = value; }
    }

    // Use this for initialization
    void Start()
    {
        // This expects a name like "LevelButton (07)", where the two characters after the
        // 13-character prefix are parsed, giving 7 here and the label "8".
        levelIndex = int.Parse(name.Substring("LevelButton (".Length, 2));
        number.text = "" + (levelIndex + 1);
        Init(levelIndex);

        // Init has just added OnButtonClick, and this call removes it, so a click goes only
        // through the delayed LoadScene.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            //Call LoadScene after delay
            StartCoroutine(LoadScene());
        });

        //Start Reward popup
        Button buttonunlock = locker.GetComponent<Button>();
        buttonunlock.onClick.AddListener(() =>
        {
            RewardPopup.OpenPanel(levelIndex);
        });
        //End Reward popup
    }

    /// <summary>
    /// Waits 0.7 seconds, then stores the level as current before loading the "Game" scene.
    /// </summary>
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.7f);
        LevelManager.instance.currentLevel = levelIndex;
        Main.LoadSceneS("Game", true);
    }

    void SetStars(int count)
    {
        try
        {
            // Each star turns on once the count passes its place, so a count of 2 shows star1 and
            // star2.
            star1.SetActive(count > 0);
            star2.SetActive(count > 1);
            star3.SetActive(count > 2);
        }
        catch (System.Exception)
        {

        }
    }

    //Start Show Stars
    void ShowStars(bool _showStars)
    {
        try
        {
            // Switches the whole star group through the parent of star1.
            star1.transform.parent.gameObject.SetActive(_showStars);
        }
        catch (System.Exception)
        {

        }
    }
    //End Show Stars
    public void Init(int levelIndex)
    {
        Level level = LevelManager.instance.GetLevelPrefs(levelIndex);
        if (level == null) return;

        button = GetComponent<Button>();

        // A level opens at three stars per level index, so index 2 needs 6 total stars and index 0
        // is always open.
        avaliable = numStars >= levelIndex * 3 || level.available || Main.unlock || Main.isPro;
        stars = level.stars;

        //Start number of stars of one level
        if (NumStars != null)
        {
            NumStars.text = "x " + levelIndex * 3;
        }
        //End number of stars of one level

        ShowStars(level.completed && !BaseProfile.instance.isClassic);

        // previews must hold an entry at every level index.
        preview.sprite = previews[levelIndex];

        if (avaliable)
        {
            locker.SetActive(false);

            //Start Best time
            BestTime.SetActive(BaseProfile.instance.GetLevelTime(levelIndex) > 0f);
            bestTime.text = Timer.TimeToString(BaseProfile.instance.GetLevelTime(levelIndex));
            //End best time
        }
        else
        {
            locker.SetActive(true);
            BestTime.SetActive(false);
        }

        button.onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        LevelManager.instance.currentLevel = levelIndex;
        Main.LoadSceneS("Game", true);
    }
}
