/*
 * Runs the mode selection screen. Start sets time scale to 1, fades in an overlay on the first
 * blitz launch, and wires the two buttons. Classic opens the first Game level on a first launch,
 * or otherwise the level grid. Blitz compares server and client versions, then CheckLevel fetches
 * the daily level XML, shares it with GetPreview through a static and loads the Blitz scene.
 * Failures open the no-internet or bad-version popup. Update raises time scale back to 1 whenever
 * it falls below 0.9.
 */
using AMUtils;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ChoiseMode : MonoBehaviour
{
	public Button classic;

	public Button blitz;

	public GameObject blitzObj;

	public Text classicText;

	public Text blitzText;

	public GameObject fade;

	public PopupPanel noConnection;

	public GameObject tutor;

	public GameObject onTheBtn;

	public PopupPanel noInet;

	public PopupPanel badVersion;

	public PopupPanel loading;

	public static XmlDocument xml;

	private float timeTween = 0.5f;

	public bool loadGameAtFirstLaunch = true;

	private void Start()
	{
		Time.timeScale = 1f;
		// The overlay shows only on the first blitz launch, fading to 0.6 alpha over 0.5 s.
		if (!BaseProfile.instance.firstLaunchBlitz)
		{
			this.fade.SetActive(false);
		}
		else
		{
			LeanTween.alpha(this.fade.GetComponent<RectTransform>(), 0.6f, 0.5f);
		}

		this.classic.onClick.AddListener(delegate{

		  		BaseProfile.instance.isClassic = true;
				if (this.loadGameAtFirstLaunch && BaseProfile.instance.firstLaunch)
				{
					LevelManager.instance.currentLevel = 0;
					Main.LoadSceneS("Game", true);
				}
				else
				{
					Main.LoadSceneS("LevelsGrid", true);
				}
	 	});
		this.blitz.onClick.AddListener(delegate{
			
				BaseProfile.instance.isClassic = false;
				// An empty server version counts as no server contact; any other mismatch counts
				// as an outdated client.
				if (BaseProfile.SERVER_VERSION == string.Empty)
				{
					this.noInet.OpenPanel(false);
				}
				else if (BaseProfile.SERVER_VERSION != BaseProfile.Version)
				{
					this.badVersion.OpenPanel(false);
				}
				else
				{
					base.StartCoroutine(this.CheckLevel());
				}
			
			});
	}

	/// <summary>
	/// Shows loading and waits 3 s, then pings and allows 3 more seconds of level time. A reply
	/// loads Blitz; a timeout closes loading and opens the no-internet popup if it is not already
	/// open.
	/// </summary>
	private IEnumerator Ping()
	{
		this.loading.OpenPanel(false);
		yield return new WaitForSeconds(3f);
		float startTime = Time.timeSinceLevelLoad;
		Ping ping = new Ping("8.8.8.8");
		for (;;)
		{
			if (ping.isDone)
			{
				this.loading.ClosePanel();
				Main.LoadSceneS("Blitz", true);
				break;
			}
			if (Time.timeSinceLevelLoad - startTime > 3f)
			{
				Debug.Log("NOT LOL");
				ping.DestroyPing();
				this.loading.ClosePanel();
				if (!this.noInet.isShowing)
				{
					this.noInet.OpenPanel(false);
					break;
				}
				break;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
		yield break;
	}

	private IEnumerator CheckLevel()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		WWW www = new WWW(BaseProfile.IP + "/Get_DailyLevel", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				this.loading.ClosePanel();
				if (!this.noInet.isShowing)
				{
					this.noInet.OpenPanel(false);
				}
				yield break;
			}
			Debug.Log("LEVEL " + www.text);
			ChoiseMode.xml = new XmlDocument();
			// LoadXml throws on a malformed reply, which ends the coroutine before the scene
			// loads.
			ChoiseMode.xml.LoadXml(www.text);
			GetPreview.xml = ChoiseMode.xml;
			Main.LoadSceneS("Blitz", true);
			www.Dispose();
		}
		else
		{
			www.Dispose();
			if (!this.noInet.isShowing)
			{
				this.noInet.OpenPanel(false);
			}
		}
		yield break;
	}

	/// <summary>
	/// After 2 s, shows the blitz button only if the device reports some network reachability.
	/// </summary>
	public IEnumerator checkInternet()
	{
		yield return new WaitForSeconds(2f);
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			this.blitzObj.SetActive(true);
		}
		else
		{
			this.blitzObj.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Loops a squash-and-stretch pulse on the blitz button, with the overlay narrowing and fading
	/// out and then back. Each half lasts timeTween, and the last onComplete calls this method
	/// again, so the pulse repeats with no end.
	/// </summary>
	private void AnimBlitzButton()
	{
		LeanTween.scaleX(this.blitz.gameObject, 0.95f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.scaleX(this.onTheBtn, 0.85f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.alpha(this.onTheBtn.GetComponent<RectTransform>(), 0f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.scaleY(this.blitz.gameObject, 1.05f, this.timeTween).setIgnoreTimeScale(true).onComplete = delegate()
		{
			LeanTween.scaleX(this.blitz.gameObject, 1.05f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.scaleY(this.blitz.gameObject, 0.95f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.scaleX(this.onTheBtn, 0.9f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.alpha(this.onTheBtn.GetComponent<RectTransform>(), 1f, this.timeTween).setIgnoreTimeScale(true);
		};
		LeanTween.alpha(this.onTheBtn.GetComponent<RectTransform>(), 0f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.scaleX(this.onTheBtn, 0.85f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.scaleX(this.blitzObj, 0.95f, this.timeTween).setIgnoreTimeScale(true);
		LeanTween.scaleY(this.blitzObj, 1.05f, this.timeTween).setIgnoreTimeScale(true).onComplete = delegate()
		{
			LeanTween.scaleX(this.onTheBtn, 0.9f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.alpha(this.onTheBtn.GetComponent<RectTransform>(), 1f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.scaleX(this.blitzObj, 1.05f, this.timeTween).setIgnoreTimeScale(true);
			LeanTween.scaleY(this.blitzObj, 0.95f, this.timeTween).setIgnoreTimeScale(true).onComplete = this.AnimBlitzButton;
		};
	}

	public void show(int place)
	{
		// Opens the tournament result with a random reward from 500 to 999, since the int overload
		// excludes the maximum.
		PopUpController.inst.FinalTournamentPanel.Show(place, UnityEngine.Random.Range(500, 1000));
	}

	private void Update()
	{
		if (Time.timeScale < 0.9f)
		{
			Time.timeScale = 1f;
		}
	}

	public void OpenAchiv()
	{
		PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().OpenPanel(false);
	}
}
