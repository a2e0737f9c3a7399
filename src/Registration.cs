/*
 * Logs the device in with the server at scene start and copies the returned uid, name, tile count,
 * cards and version into shared profile state. After a network error or any reply containing
 * "error", it waits two seconds and starts a fresh attempt. The static connected flag is set after
 * the first good reply, so later Start calls skip the request. CheckLevel fetches XML into the
 * static xml field and uses the same two-second retry on failure.
 */
using UnityEngine;
using System.Collections;
using AMUtils;
using System.Xml;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Registration : MonoBehaviour
{

	public static XmlDocument xml;

	static bool startRegistration = true;
	static bool connected = false;

	IEnumerator IEStartTrophy()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		WWW www = new WWW(BaseProfile.IP + "/Get_LoginRequest", form);

		while(!www.isDone)
		{
			yield return null;
		}

		Debug.Log("IEStartTrophy " + www.text);

		if(www.error == null)
		{
			// A reply containing "error" counts as a failure. The code disposes the request,
			// waits, restarts the coroutine and falls back to the cards saved under cards_mass.
			if(www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2);

				StartCoroutine(IEStartTrophy());
				CollectionPopup.nCards = PlayerPrefsX.GetIntArray("cards_mass", 0, 8);
				yield break;
			}

			AMJSONObject dataA = new AMJSONObject(www.text);
			JsonData data = JsonParseToJsonData.ParseToJsonData(dataA);

			BaseProfile.instance.uid = data.UID;
			BaseProfile.instance.name = WWW.UnEscapeURL(data.NAME);

			// When the server knows fewer tiles than the device, the local count is sent up. The
			// local value then keeps the larger of the two, so it is not lowered here.
			if (data.TILES < BaseProfile.instance.numOpenDice) {
				Checker.instance.SendNumTiles ();
			}
			BaseProfile.instance.numOpenDice = Mathf.Max(data.TILES, BaseProfile.instance.numOpenDice);
			string s = string.Empty;
			foreach (int i in data.CARDS) {
				s += i.ToString () + " ";
			}
			CollectionPopup.nCards = data.CARDS;
			BaseProfile.SERVER_VERSION = data.VERSION;
			Debug.Log ("VERSION: " + data.VERSION);
			BlitzChecker.inst.Init ();

			// Set before the date fetch starts, so this scene's later Start calls and later scenes
			// do not log in again.
			connected = true;

			StartCoroutine (FindObjectOfType<Date> ().GetDate ());
			www.Dispose();
		}
		else
		{
			www.Dispose();
			// Network error path: load the locally saved cards first, so the collection has data
			// while the retry waits.
			CollectionPopup.nCards = PlayerPrefsX.GetIntArray("cards_mass", 0, 8);
			yield return new WaitForSeconds(2);

			StartCoroutine(IEStartTrophy());
		}
	}

	IEnumerator CheckLevel()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		WWW www = new WWW(BaseProfile.IP + "/checkLevel", form);

		while(!www.isDone)
		{
			yield return null;
		}

		Debug.Log("CheckLevel " + www.text);

		if(www.error == null)
		{
			if(www.text.Contains("error"))
			{
				www.Dispose();
				yield return new WaitForSeconds(2);

				StartCoroutine(CheckLevel());
				yield break;
			}

			Debug.Log("Check Level " + www.text);
			xml = new XmlDocument();
			xml.LoadXml(www.text);

			www.Dispose();
		}
		else
		{
			www.Dispose();
			yield return new WaitForSeconds(2);
			StartCoroutine(CheckLevel());
		}
	}

	void Start()
	{
		if (connected) {
			// NOT NEED REQUEST
			return;
		}
		// Clears the level XML and restores normal time before the login request and popup
		// initialisation run side by side as coroutines.
		xml = null;
		Time.timeScale = 1;
		StartCoroutine(IEStartTrophy());

		StartCoroutine(PopUpController.inst.InitAll());
	}
}
