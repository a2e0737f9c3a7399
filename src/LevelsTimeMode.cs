/*
 * Map screen that shows, for each area, the stars earned against its unlock cost, hides the locker
 * of every paid-for area, and then tweens the horizontal scroll to the current area.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsTimeMode : Main {
    [Header ( "Levels Mahjong" )]
    public UnityEngine.Sprite[] previews;
    public UnityEngine.Sprite[] miniBack;
    public GameObject[] areas;
    public RectTransform[] areaLockers;
    public Text[] areaCoinsText;
    public ScrollRect scroll;
 

    protected override void Start() {
        base.Start();
        // The seventh area is shown only in the pro build.
        areas[6].SetActive(Main.isPro);
        for (int i = 1; i < BaseProfile.unlockAreaCoins.Length; i++) {
            // Area i is paid for with stars from area i-1; area 2 with 9 stars from area 1 against
            // a cost of 12 shows "9/12" and keeps its locker.
            int coins = BaseProfile.instance.GetAreaCoins(i - 1);
            int costCoins = BaseProfile.unlockAreaCoins[i];
            areaCoinsText[i].text = coins + "/" + costCoins;
            if (coins >= costCoins) {
                areaLockers[i].gameObject.SetActive(false);
                // Each open area moves to the front and each locked one to the end, in loop order,
                // so later open areas end up ahead of earlier ones.
                areaLockers[i].transform.parent.SetAsFirstSibling();
            } else {
                areaLockers[i].gameObject.SetActive(true);
                areaLockers[i].transform.parent.SetAsLastSibling();
            }
        }

        // The position is currentArea divided by the number of areas minus one. In pro that
        // divisor is 6, so area 3 gives 0.5 and a 0.375-second tween; area 0 gives position 0 with
        // zero duration.
        var nor = (LevelManager.instance.currentArea)/((float)((Main.isPro?7:6)-1));
        LeanTween.value(scroll.gameObject, f => { scroll.horizontalNormalizedPosition = f; }, 0f, nor, 0.75f * nor);
    }

}
