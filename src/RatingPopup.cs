/*
 * Leaderboard popup. Show starts one download at a time: IEStartTrophy fetches Get_AllUsersScore,
 * parses the space-separated JSON records, builds up to 50 rows, opens the panel and shows the
 * daily view. Each show*Rating method sorts all the data by its own score and fills the rows in
 * that order. It hides zero-score rows and highlights the player's row and rank badge, then
 * MoveToCurrID scrolls to that row. On failure it opens child 5 of the "UnityIAP" object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using AMUtils;

public class RatingPopup : MonoBehaviour
{
    /// <summary>
    /// Rank badges: indices 0 to 4 are for ranks 1 to 5, and index 5 is shared by every lower rank
    /// and shows the number as text.
    /// </summary>
    public GameObject[] imgRating;
    public Color Other;
    public Color colorMy;
    public Color colorScore;
    public GameObject content;
    public GameObject DontPlay;
    public GameObject AlreadyPlay;

    public PopupPanel panel;

    public Sprite on;
    public Sprite off;

    //Scrollview for showing data
    List<RatingScrollElement> allElements = new List<RatingScrollElement>();
    /// <summary>
    /// One entry per downloaded record; each view sorts it in place, so row i always shows data[i].
    /// </summary>
    List<JsonData> data = new List<JsonData>();

    public RatingScrollElement scrollElementPrefab;

    public Button DayRaitingBtn;
    public Button MonthRaitingBtn;
    public Button AllTimeRaitingBtn;

    public Text txtNumber;
    public Text txtScore;

    /// <summary>
    /// Stays true until Hide is called, so Show will not start a second download meanwhile.
    /// </summary>
    private bool Shown;

    void Start()
    {
        DayRaitingBtn.onClick.AddListener(showDailyRating);
        MonthRaitingBtn.onClick.AddListener(showMonthlyRating);
        AllTimeRaitingBtn.onClick.AddListener(showAllTimeRating);
    }

    public void ChangeSprite(string NameBtn)
    {
        DayRaitingBtn.GetComponent<Image>().sprite = off;
        MonthRaitingBtn.GetComponent<Image>().sprite = off;
        AllTimeRaitingBtn.GetComponent<Image>().sprite = off;
        switch (NameBtn)
        {
            case "Day":
                DayRaitingBtn.GetComponent<Image>().sprite = on;
                break;

            case "Month":
                MonthRaitingBtn.GetComponent<Image>().sprite = on;
                break;

            case "All":
                AllTimeRaitingBtn.GetComponent<Image>().sprite = on;
                break;
        }
        DayRaitingBtn.GetComponent<Image>().SetNativeSize();
        MonthRaitingBtn.GetComponent<Image>().SetNativeSize();
        AllTimeRaitingBtn.GetComponent<Image>().SetNativeSize();
    }

    public void Show()
    {
        if (!Shown)
        {
            Shown = true;

            UnityIAPShop.instance.purchaseProgress.OpenPanel(false);

            StartCoroutine(IEStartTrophy());
        }
    }

    public void Hide()
    {
        Shown = false;
    }

    private IEnumerator IEStartTrophy()
    {
        WWWForm form = new WWWForm();

        form.AddField("DEVICE_ID", BaseProfile.deviceID);

        WWW www = new WWW(BaseProfile.IP + "/Get_AllUsersScore", form);
        // Cleared before waiting, so records from an earlier download are not mixed in.
        data.Clear();
        while (!www.isDone)
        {
            //Wait for download
            yield return null;
        }

        if (www.error == null)
        {

            if (www.text.Contains("error"))
            {
                www.Dispose();
                GameObject.Find("UnityIAP").transform.GetChild(5).GetComponent<PopupPanel>().OpenPanel(false);

                yield break;
            }

            // Each space-separated token is parsed as one JSON object, so a record cannot contain
            // a space; names are URL-unescaped only when displayed.
            string[] json = www.text.Split(' ');

            for (int i = 0; i < json.Length; ++i)
            {

                AMJSONObject dataA = new AMJSONObject(json[i], false);

                data.Add(JsonParseToJsonData.ParseToJsonData(dataA));
            }

            CreateElements();

            panel.OpenPanel(false);

            UnityIAPShop.instance.purchaseProgress.ClosePanel();

            www.Dispose();
        }
        else
        {
            www.Dispose();
            GameObject.Find("UnityIAP").transform.GetChild(5).GetComponent<PopupPanel>().OpenPanel(false);
        }


    }

    /// <summary>
    /// Bold gives the player's colours, Normal gives the Other colour, and any other style leaves
    /// the colours unchanged.
    /// </summary>
    void SetRowColors(FontStyle fontStyle, RatingScrollElement element)
    {
        switch (fontStyle)
        {
            case FontStyle.Bold:
                element.name.color = colorMy;
                element.score.color = colorScore;
                break;
            case FontStyle.Normal:
                element.name.color = Other;
                element.score.color = Other;
                break;
        }
    }

    /// <summary>
    /// moveId is the index of the player's row; counter counts the visible rows; the show methods
    /// set both and MoveToCurrID reads them.
    /// </summary>
    private int PrewLength;
    private int moveId;
    private float counter;

    public Scrollbar Scroll;

    void CreateElements()
    {
        // With 50 rows already built they are reused, and the show methods rewrite their text.
        // Otherwise the old rows are destroyed and the prefab is reactivated so that new clones
        // start active.
        if (allElements.Count != 50)
        {
            PrewLength = data.Count;

            if (allElements.Count != 0)
            {
                scrollElementPrefab.gameObject.SetActive(true);
                foreach (RatingScrollElement elem in allElements)
                {
                    Destroy(elem.gameObject);
                }
                allElements.Clear();
            }
            RatingScrollElement newElement;
            // MAX 50 people view
            int MaxView = 50;
            // At most 50 rows; fewer when fewer records arrived.
            if (data.Count < MaxView)
            {
                MaxView = data.Count;
            }

            for (int i = 0; i < MaxView; ++i)
            {

                newElement = Instantiate(scrollElementPrefab);
                // These scores are stored on the row, but the show methods display the ones read
                // from data.
                newElement.ScoreDay = data[i].COUNT_SCORE;
                newElement.ScoreMonth = data[i].COUNT_SCORE_MONTH;
                newElement.ScoreAllTime = data[i].COUNT_SCORE_ALLTIME;
                newElement.transform.parent = scrollElementPrefab.transform.parent;
                newElement.transform.localScale = scrollElementPrefab.transform.localScale;
                newElement.transform.localPosition = scrollElementPrefab.transform.localPosition;
                newElement.gameObject.name = scrollElementPrefab.gameObject.name;

                allElements.Add(newElement);
            }
            // The prefab is hidden so only the clones appear.
            scrollElementPrefab.gameObject.SetActive(false);
        }
        showDailyRating();
    }

    private void playAlready(bool play)
    {
        DontPlay.SetActive(!play);
        AlreadyPlay.SetActive(play);
    }

    /// <summary>
    /// Daily view: sorts with sortDaily, gives row i the rank i + 1, and scrolls to the player's
    /// row.
    /// </summary>
    public void showDailyRating()
    {
        data.Sort(sortDaily);
        ChangeSprite("Day");
        // Reset first and set only when the player's row is found with a non-zero score; if the
        // player is outside the rows, it stays false and the scroll target stays 0.
        playAlready(false);
        for (int i = 0; i < allElements.Count; ++i)
        {

            allElements[i].SetElement(i + 1, WWW.UnEscapeURL(data[i].NAME), data[i].COUNT_SCORE);


            // Zero-score rows are hidden and not counted in counter, but they keep their place in
            // the rank numbering.
            if (data[i].COUNT_SCORE == 0)
            {
                allElements[i].gameObject.SetActive(false);
            }
            else
            {
                allElements[i].gameObject.SetActive(true);
                counter++;
            }

            if (data[i].UID == BaseProfile.instance.uid)
            {
                if (i < 50)
                {
                    moveId = i;
                }
                if (data[i].COUNT_SCORE != 0)
                {
                    playAlready(true);
                }
                //Highlight
                allElements[i].pad.enabled = true;
                SetRowColors(FontStyle.Bold, allElements[i]);
                foreach (var item in imgRating)
                {
                    item.SetActive(false);
                }
                // Ranks 1 to 5 light their own badge, and from rank 6 on badge 5 shows the number;
                // i = 12 lights imgRating[5] with the text "13".
                imgRating[Mathf.Min(5, i)].SetActive(true);
                imgRating[Mathf.Min(5, i)].transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

                txtScore.text = data[i].COUNT_SCORE.ToString();
            }
            else
            {
                allElements[i].pad.enabled = false;
                SetRowColors(FontStyle.Normal, allElements[i]);
            }
        }
        StartCoroutine(MoveToCurrID(moveId));
    }

    /// <summary>
    /// Same steps as the daily view, using the monthly score and sortMonthly.
    /// </summary>
    public void showMonthlyRating()
    {
        data.Sort(sortMonthly);
        ChangeSprite("Month");
        playAlready(false);
        for (int i = 0; i < allElements.Count; ++i)
        {

            allElements[i].SetElement(i + 1, WWW.UnEscapeURL(data[i].NAME), data[i].COUNT_SCORE_MONTH);
            {
                if (data[i].COUNT_SCORE_MONTH == 0)
                {
                    allElements[i].gameObject.SetActive(false);
                }
                else
                {
                    allElements[i].gameObject.SetActive(true);
                    counter++;
                }
            }
            if (data[i].UID == BaseProfile.instance.uid)
            {
                if (i < 50)
                {
                    moveId = i;
                }
                if (data[i].COUNT_SCORE_MONTH != 0)
                {
                    playAlready(true);
                }
                //Highlight
                allElements[i].pad.enabled = true;
                SetRowColors(FontStyle.Bold, allElements[i]);
                foreach (var item in imgRating)
                {
                    item.SetActive(false);
                }
                imgRating[Mathf.Min(5, i)].SetActive(true);
                imgRating[Mathf.Min(5, i)].transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

                txtScore.text = data[i].COUNT_SCORE_MONTH.ToString();
            }
            else
            {
                allElements[i].pad.enabled = false;
                SetRowColors(FontStyle.Normal, allElements[i]);
            }
        }
        StartCoroutine(MoveToCurrID(moveId));
    }

    public void showAllTimeRating()
    {
        data.Sort(sortAllTime);
        ChangeSprite("All");
        playAlready(false);
        for (int i = 0; i < allElements.Count; ++i)
        {

            allElements[i].SetElement(i + 1, WWW.UnEscapeURL(data[i].NAME), data[i].COUNT_SCORE_ALLTIME);
            if (data[i].COUNT_SCORE_ALLTIME == 0)
            {
                allElements[i].gameObject.SetActive(false);
            }
            else
            {
                allElements[i].gameObject.SetActive(true);
                counter++;
            }
            if (data[i].UID == BaseProfile.instance.uid)
            {
                if (i < 50)
                {
                    moveId = i;
                }
                if (data[i].COUNT_SCORE_ALLTIME != 0)
                {
                    playAlready(true);
                }
                //Highlight
                allElements[i].pad.enabled = true;
                SetRowColors(FontStyle.Bold, allElements[i]);
                foreach (var item in imgRating)
                {
                    item.SetActive(false);
                }
                imgRating[Mathf.Min(5, i)].SetActive(true);
                imgRating[Mathf.Min(5, i)].transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

                txtScore.text = data[i].COUNT_SCORE_ALLTIME.ToString();
            }
            else
            {
                allElements[i].pad.enabled = false;
                SetRowColors(FontStyle.Normal, allElements[i]);
            }
        }
        StartCoroutine(MoveToCurrID(moveId));
    }
    /// <summary>
    /// Takes counter as the visible row count and resets it and moveId for the next view. It waits
    /// 0.1 s so the new rows are laid out before scrolling.
    /// </summary>
    public IEnumerator MoveToCurrID(float curID)
    {
        moveId = 0;
        // The rows of this listing; the next listing counts its own.
        float rows = counter;
        counter = 0;
        yield return new WaitForSeconds(.1f);
        // 1 is the top: with 21 visible rows and curID 5 the value is 1 - 5/20 = 0.75; with one
        // row or none it stays 1.
        Scroll.onValueChanged.Invoke(rows > 1 ? 1 - curID / (rows - 1) : 1);
    }
    /// <summary>
    /// Higher daily score first; on equal scores, the smaller TIME_SPENDED comes first.
    /// </summary>
    private int sortDaily(JsonData a, JsonData b)
    {
        if (b.COUNT_SCORE - a.COUNT_SCORE == 0)
        {
            return a.TIME_SPENDED - b.TIME_SPENDED;
        }
        return b.COUNT_SCORE - a.COUNT_SCORE;
    }
    /// <summary>
    /// Higher monthly score first, with equal scores ordered by NAME through string.CompareTo;
    /// sortAllTime does the same with the all-time score.
    /// </summary>
    private int sortMonthly(JsonData a, JsonData b)
    {
        if (b.COUNT_SCORE_MONTH - a.COUNT_SCORE_MONTH == 0)
        {
            return a.NAME.CompareTo(b.NAME);
        }
        return b.COUNT_SCORE_MONTH - a.COUNT_SCORE_MONTH;
    }
    private int sortAllTime(JsonData a, JsonData b)
    {
        if (b.COUNT_SCORE_ALLTIME - a.COUNT_SCORE_ALLTIME == 0)
        {
            return a.NAME.CompareTo(b.NAME);
        }
        return b.COUNT_SCORE_ALLTIME - a.COUNT_SCORE_ALLTIME;
    }
}
