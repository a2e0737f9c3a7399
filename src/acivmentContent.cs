/*
 * Holds the UI references for one achievement row; the gift arrays are indexed in parallel by gift
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class acivmentContent : MonoBehaviour 
{
    public Text name;
    public Text discription;
    public Slider sliderProgress;
    public Text textSliderProgress;
    public GameObject imgCheck;
    public GameObject[] objGift;
    public Text[] countGift;
    public Image[] imgGift;
}
