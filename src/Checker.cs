/*
 * Sends scores, card counts, tile counts and daily entry to the server, retrying until accepted.
 * Scores and cards are saved to PlayerPrefs before sending, so unsent values survive a restart and
 * Start sends them again. Success removes the saved entry. Any send that fails, by transport error
 * or a reply containing "error", waits 2 s and starts a new coroutine with the same arguments,
 * with no limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Checker : MonoBehaviour
{
	private static Checker _instance;

	private List<int> score_list;

	private List<int> time_list;

	private int[] cards_mass;

	/// <summary>
	/// Found by the scene object named "Checker" on first access and cached afterwards.
	/// </summary>
	public static Checker instance
	{
		get
		{
			if (Checker._instance == null)
			{
				Checker._instance = GameObject.Find("Checker").GetComponent<Checker>();
			}
			return Checker._instance;
		}
	}

	public void SendScore(int score, int timeSpend)
	{
		// Time is stored and sent scaled by 100 (12 becomes 1200), so _SendScore matches saved
		// entries against the scaled value.
		timeSpend *= 100;
		this.score_list.Add(score);
		this.time_list.Add(timeSpend);
		PlayerPrefsX.SetIntArray("score_list", this.score_list.ToArray());
		PlayerPrefsX.SetIntArray("time_list", this.time_list.ToArray());
		PlayerPrefs.Save();
		base.StartCoroutine(this._SendScore(score, timeSpend));
	}

	private IEnumerator _SendScore(int score, int timeSpend)
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		form.AddField("COUNT_SCORE", score);
		form.AddField("TIME_SPENDED", timeSpend);
		WWW www = new WWW(BaseProfile.IP + "/Set_DailyScore", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2f);
				base.StartCoroutine(this._SendScore(score, timeSpend));
				yield break;
			}
			// score_list and time_list are parallel; only the first matching pair goes, so
			// duplicate results are cleared one per success.
			for (int i = 0; i < this.score_list.Count; i++)
			{
				if (this.score_list[i] == score && this.time_list[i] == timeSpend)
				{
					this.score_list.RemoveAt(i);
					this.time_list.RemoveAt(i);
					break;
				}
			}
			PlayerPrefsX.SetIntArray("score_list", this.score_list.ToArray());
			PlayerPrefsX.SetIntArray("time_list", this.time_list.ToArray());
			PlayerPrefs.Save();
			www.Dispose();
		}
		else
		{
			www.Dispose();
			yield return new WaitForSeconds(2f);
			base.StartCoroutine(this._SendScore(score, timeSpend));
		}
		yield break;
	}

	private void Start()
	{
		this.score_list = new List<int>();
		this.time_list = new List<int>();
		// Each saved score is paired with the time at the same index and resent; this reads
		// time_list as being at least as long as score_list.
		for (int i = 0; i < PlayerPrefsX.GetIntArray("score_list").Length; i++)
		{
			this.score_list.Add(PlayerPrefsX.GetIntArray("score_list")[i]);
			this.time_list.Add(PlayerPrefsX.GetIntArray("time_list")[i]);
			base.StartCoroutine(this._SendScore(PlayerPrefsX.GetIntArray("score_list")[i], PlayerPrefsX.GetIntArray("time_list")[i]));
		}
		if (PlayerPrefs.HasKey("cards_mass"))
		{
			this.cards_mass = PlayerPrefsX.GetIntArray("cards_mass");
			base.StartCoroutine(this._SendCards(this.cards_mass));
		}
	}

	public void SendCards(int[] cards)
	{
		PlayerPrefsX.SetIntArray("cards_mass", cards);
		base.StartCoroutine(this._SendCards(cards));
	}

	private IEnumerator _SendCards(int[] cards)
	{
		string cards_str = string.Empty;
		for (int i = 0; i < cards.Length; i++)
		{
			// Joins counts with spaces and no trailing space: {1,0,2} becomes "1 0 2".
			cards_str += ((i != cards.Length - 1) ? (cards[i] + " ") : string.Empty + cards[i]);
		}
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		form.AddField("COUNT",cards_str);
		WWW www = new WWW(BaseProfile.IP + "/Set_Cards", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2f);
				base.StartCoroutine(this._SendCards(cards));
				yield break;
			}
			// Clears the saved cards only after the server accepts them.
			PlayerPrefs.DeleteKey("cards_mass");
			www.Dispose();
		}
		else
		{
			www.Dispose();
			yield return new WaitForSeconds(2f);
			base.StartCoroutine(this._SendCards(cards));
		}
		yield break;
	}

	public void SendNumTiles()
	{
		base.StartCoroutine(this._SendNumTiles());
	}

	private IEnumerator _SendNumTiles()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		// numOpenDice is read at each attempt, so a retry sends the current value.
		form.AddField("COUNT_TILES", BaseProfile.instance.numOpenDice);
		WWW www = new WWW(BaseProfile.IP + "/Set_Tiles", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2f);
				base.StartCoroutine(this._SendNumTiles());
				yield break;
			}
			www.Dispose();
		}
		else
		{
			www.Dispose();
			yield return new WaitForSeconds(2f);
			base.StartCoroutine(this._SendNumTiles());
		}
		yield break;
	}

	public void SendAlreadyEntry()
	{
		base.StartCoroutine(this._SendAlreadyEntry());
	}

	private IEnumerator _SendAlreadyEntry()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		form.AddField("ALREADY_ENTRY", "true");
		WWW www = new WWW(BaseProfile.IP + "/Set_DailyActivity", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2f);
				base.StartCoroutine(this._SendAlreadyEntry());
				yield break;
			}
			www.Dispose();
		}
		else
		{
			www.Dispose();
			yield return new WaitForSeconds(2f);
			base.StartCoroutine(this._SendAlreadyEntry());
		}
		yield break;
	}

	private void Update()
	{
	}
}
