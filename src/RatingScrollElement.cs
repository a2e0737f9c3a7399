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
        int Number;

        if (number < 6)
        {
            Number = number-1;
        }
        else
        {
            Number = 5;
        }

        this.name.text = name;
        this.score.text = score.ToString();
        NumberImg[Number].SetActive(true);
        this.number[Number].text = number.ToString();
    }

    public void SetElement(string name, string score)
    {
        this.name.text = name;
        this.score.text = score;
    }
}
