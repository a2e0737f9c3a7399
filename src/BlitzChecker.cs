/*
 * Polls the game server for the blitz tournament countdown and standings. Init fetches a countdown
 * and checks daily activity. Update runs the countdown in unscaled time; when it drops below zero,
 * the component fetches all scores to find this device's place and requests a new countdown. Each
 * request posts the device ID and gives up silently on a transport error or a reply containing
 * "error". A found place opens the final tournament popup and reports entry through Checker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AMUtils;

public class BlitzChecker : MonoBehaviour {

	public static BlitzChecker inst;
	void Start () {
		inst = this;
	}
	void Update () {
		if(t>0f)
			t-=Time.unscaledDeltaTime;
		// Zero means idle, so only a countdown that crosses zero fires. Example: t=0.05 and a 0.1
		// s frame gives -0.05. That resets t to 0 and starts both requests once.
		if(t<0f)
		{
			t=0f;
			StartCoroutine(IECheckPlace());
			StartCoroutine(IEStartTrophy());
		}
	}
	public void Init()
	{
		Debug.Log("INIT Time Scale = "+Time.timeScale);
		StartCoroutine(IEStartTrophy());
		StartCoroutine(IECheckTournament());
	}

	/// <summary>
	/// Seconds left until the next standings check; 0 means no countdown is running.
	/// </summary>
	public float t;
	IEnumerator IEStartTrophy()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("DEVICE_ID", BaseProfile.deviceID);

		WWW www = new WWW (BaseProfile.IP+"/Get_NextLevelDelay", form);
		while (!www.isDone) {
			yield return null;
		}
		if (www.error == null) {
			if(www.text.Contains("error"))
			{
				www.Dispose ();
				yield break;
			}

			// The server replies in milliseconds, so "90000" becomes 90 seconds; a non-numeric
			// reply makes float.Parse throw and ends this coroutine.
			t = float.Parse(www.text)*0.001f;
			Debug.Log("TAKE DATA "+www.text);
			www.Dispose ();
		}
		else
		{
			www.Dispose ();
		}
	}
	public FinalTournamentPopup final;
	int place;
	IEnumerator IECheckTournament()
	{
		yield return new WaitForSeconds(0.1f);
		WWWForm form = new WWWForm ();
		form.AddField ("DEVICE_ID", BaseProfile.deviceID);
		
		WWW www = new WWW (BaseProfile.IP+"/Get_DailyActivity", form);
		while (!www.isDone) {
			yield return null;
		}
		if (www.error == null) {
			if(www.text.Contains("error"))
			{
				www.Dispose ();
				yield break;
			}
			AMJSONObject dataA=new  AMJSONObject(www.text, false);
			JsonData data=JsonParseToJsonData.ParseToJsonData(dataA);
			// Only when the server has no entry recorded today: after 2 s the place is checked and
			// entry is reported.
			if(!(data.ALREADY_ENTRY))
			{
				yield return new WaitForSeconds(2f);
				StartCoroutine(IECheckPlace());
				Checker.instance.SendAlreadyEntry();
			}
			
			www.Dispose ();
		}
		else
		{
			www.Dispose ();
		}
	}

	IEnumerator IECheckPlace()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("DEVICE_ID", BaseProfile.deviceID);
		
		WWW www = new WWW (BaseProfile.IP+"/Get_AllUsersScore", form);
		Debug.Log("cutUserScore");
		while (!www.isDone) {
			yield return null;
		}
		if (www.error == null) 
		{
			if(www.text.Contains("error"))
			{
				www.Dispose ();
				yield break;
			}
			// The reply holds one JSON object per user, separated by spaces.
			string[] json=www.text.Split(' ');
			List<JsonData> data=new List<JsonData>();    
			for(int i=0; i<json.Length; i++)
			{
				AMJSONObject dataA=new  AMJSONObject(json[i], false);
				data.Add(JsonParseToJsonData.ParseToJsonData(dataA));
			}
			data.Sort(sortMass);
			// place is 1-based; it stays 0 if this device's uid is not in the list.
			place=0;
			for(int i=0; i<data.Count; i++)
			{
				if(data[i].UID==BaseProfile.instance.uid)
				{
					place=i+1;
					break;
				}
			}
			// The popup appears only for a found place whose previous score is non-zero.
			if(place>0 && place<=data.Count && data[place-1].PREW_SCORE!=0)
			final.Show(place, data[place-1].PREW_SCORE);
			
			www.Dispose ();
			Checker.instance.SendAlreadyEntry();
		}
		else
		{
			www.Dispose ();
		}
	}

	/// <summary>
	/// Orders by higher PREW_SCORE first, then by lower PREW_TIME_SPENDED. Example: a=50, b=80
	/// returns 30, so the 80 sorts ahead.
	/// </summary>
	int sortMass(JsonData a, JsonData b)
	{
		if(b.PREW_SCORE-a.PREW_SCORE==0)
			return a.PREW_TIME_SPENDED-b.PREW_TIME_SPENDED;
		return b.PREW_SCORE-a.PREW_SCORE;
	}


}
