/*
 * One leaderboard row. SetElement with a rank hides every rank badge, shows the badge for that
 * rank (slots 0 to 4 for ranks 1 to 5, slot 5 for all lower ranks) and writes the rank, name and
 * score. The string overload only sets the name and score text. The three score fields, hidden in
 * the Inspector, hold the row's daily, monthly and all-time scores.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingScrollElement : MonoBehaviour {

    [HideInInspector]
    public int ScoreDay;
    [HideInInspector]
    public int ScoreMonth;
    [HideInInspector]
    public int ScoreAllTime;

    public Image pad;
    public GameObject[] NumberImg;
    public UnityEngine.UI.Text[] number;
    public UnityEngine.UI.Text name;
    public UnityEngine.UI.Text score;

    public void SetElement(int number, string name, int score)
    {
        foreach (var item in NumberImg)
        {
            item.SetActive(false);
        }
        int slot;

        // Rank 3 gives slot 2 and rank 17 gives slot 5; ranks start at 1, since 0 would give slot
        // -1.
        if (number < 6)
        {
            slot = number-1;
        }
        else
        {
            slot = 5;
        }

        this.name.text = name;
        this.score.text = score.ToString();
        NumberImg[slot].SetActive(true);
        this.number[slot].text = number.ToString();
    }

    public void SetElement(string name, string score)
    {
        this.name.text = name;
        this.score.text = score;
    }
}
