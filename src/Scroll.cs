/*
 * Scrolls the levels grid when it starts. On first launch it plays a three-second elastic scroll
 * from near the bottom to the top. Otherwise it jumps almost at once to the row of the last
 * available level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scroll : MonoBehaviour {

	ScrollRect scroll;

	// Use this for initialization
	void Start () {
		scroll = GetComponent<ScrollRect>();

		if(BaseProfile.instance.firstLaunchLevelsGrid){

			LeanTween.value (scroll.gameObject, (float f) => {
				scroll.verticalNormalizedPosition = f;
			}, 0.1f, 1.0f, 3f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);

			// Cleared so that the long animation plays only on the first launch.
			BaseProfile.instance.firstLaunchLevelsGrid = false;
			
		} else {

			int levelToUnlock = 0;

			// levelToUnlock becomes the index just before the first unavailable level. It stays 0
			// if every level is available.
			for(int i = 0; i < AchivmentController.maxLevels; i ++ ){
				if(!LevelManager.instance.GetLevelPrefs(i).available){
					levelToUnlock = i-1;
					break;
				}
			}

			// The target drops 0.033 per row of three, using integer division. With levelToUnlock
			// 9, 9/3-1 is 2, so the target is 0.963-0.066 = 0.897.
			LeanTween.value (scroll.gameObject, (float f) => {
				scroll.verticalNormalizedPosition = f;
			}, 1.0f, 0.963f - 0.033f*(levelToUnlock/3 - 1),  0.0001f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
