/*
 * Shows a countdown to the next level. The remaining time is fetched from the server in
 * milliseconds whenever the object is enabled or the app regains focus. A once-a-second repeating
 * call lowers t by one and formats it as hh:mm:ss. The label stops changing once t reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class TimeBlitz : MonoBehaviour
{
	public Text timer;

	public float t = 0.0f;

	int h = 0;
	int m = 0;
	int s = 0;

	void Start() {
		InvokeRepeating("UpdateS", 1, 1);
	}

	void OnEnable() {
		StartCoroutine(IEStartTrophy());
	}

	DateTime GetTimeToEndBlitz() {
		return DateTime.Now.AddDays(1);
	}

	void UpdateS() {
		if (t <= 0) {
			return;
		}

		t--;
		// For example, t = 3725 gives h = 1, m = 2 and s = 5, which is shown as 01:02:05.
		h = (int)(t/3600);
		m = (int)((t-h*3600)/60);
		s = (int)(t - h*3600 - m*60);

		timer.text = Localization.GetText("countTimer") + (h < 10 ? "0" : string.Empty) + h + ":" + (m < 10 ? "0" : string.Empty) +  m + ":" + (s < 10 ? "0" : string.Empty) + s;
	}

	void OnApplicationFocus(bool focus) {
		if (focus) {
			// Zeroes the count and clears the label before refetching, so no stale time shows
			// while the request runs.
			t = 0;
			timer.text = string.Empty;
			StartCoroutine(IEStartTrophy());
		}
	}

	IEnumerator IEStartTrophy()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		WWW www = new WWW(BaseProfile.IP + "/Get_NextLevelDelay", form);
		while(!www.isDone)
		{
			yield return null;
		}

		Debug.Log("TAKE DATA " + www.text);

		if(www.error == null)
		{ 
			// An error reply or a network failure leaves t unchanged, so after a focus reset the
			// timer stays blank.
			if(www.text.Contains("error"))
			{
				www.Dispose();
				yield break;
			}


			// Converts the server's milliseconds to seconds, so 90000 becomes 90.
			t = float.Parse(www.text) * 0.001f;

			www.Dispose();
		}
		else
		{
			www.Dispose();
		}
	}
}
