/*
 * Shows itself only on the ios platform when Main.payment lacks "pro", and keeps that result in
 * the static isGetPro.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPro : MonoBehaviour
{
	public static bool isGetPro = false;

	public ScrollRect scroll;

	void Awake()
	{
		isGetPro = Main.platform == "ios" && !Main.payment.Contains("pro");
		if(Main.platform != "ios")
		{
			isGetPro = false;
		}
		gameObject.SetActive (isGetPro);
	}

	void Start () {
	
	}

	public void OpenUrl()
	{
		Application.OpenURL("https://itunes.apple.com/us/app/majong-classic-pro/id862281156?mt=8");
	}

	public void Scroll()
	{
		// A verticalNormalizedPosition of 0 is the bottom of the content; ignoring time scale
		// keeps the tween moving while timeScale is zero.
		LeanTween.value(scroll.gameObject, (float f) => {
			scroll.verticalNormalizedPosition = f;
		}, scroll.verticalNormalizedPosition, 0, 0.75f).setEase(LeanTweenType.easeInOutCubic).setIgnoreTimeScale(true);
	}
}
