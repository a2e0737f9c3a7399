/*
 * Fades in the result stars after a level. In classic mode, once the tutorial has been shown, the
 * first starsForShow stars appear one by one. A separate fake star group can be faded in at any
 * time. All timing uses real time, so the animations still play while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarBoard : MonoBehaviour
{
    public CanvasGroup[] stars;
	public CanvasGroup fakeStars;
	public int starsForShow = 3;
    public float delay = 1;

	IEnumerator ShowStar()
	{
		// starsForShow must not be greater than the length of stars. Each star fades over delay
		// seconds, and the next one starts only after that much real time has passed.
		for (int i = 0; i < starsForShow; i++)
		{
			int ii = i;
			LeanTween.value(stars[i].gameObject, (f) =>
			{
				stars[ii].alpha = f;
			}, 0, 1, delay).setIgnoreTimeScale(true);

			yield return CoroutineUtil.WaitForRealSeconds(delay);
		}
	}
	
	public void ShowStars()
	{
		if (BaseProfile.instance.isClassic && BaseProfile.instance.TutorialShown)
			StartCoroutine("ShowStar");
	}

	public void ShowFakeStars()
	{
		LeanTween.value(fakeStars.gameObject, (f) =>
		{
			fakeStars.alpha = f;
		}, 0, 1, delay).setIgnoreTimeScale(true);
	}

	public static class CoroutineUtil
	{
		/// <summary>
		/// Counts unscaled time since startup, so the wait still ends when Time.timeScale is 0.
		/// </summary>
		public static IEnumerator WaitForRealSeconds(float time)
		{
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time)
			{
				yield return null;
			}
		}
	}
}
