/*
 * Checks the server once at Start and then every 5 seconds of unscaled time. When a check fails in
 * the Blitz scene or a non-classic Game, it opens the no-connection popup; a good reply closes the
 * popup if it is showing.
 */
using System;
using System.Collections;
using UnityEngine;

public class CheckConnect : MonoBehaviour
{
	public PopupPanel noConnection;

	private float checkTimer = 0.1f;

	private void Start()
	{
		base.StartCoroutine(this.CheckConnection());
	}

	private IEnumerator CheckConnection()
	{
		WWWForm form = new WWWForm();
		form.AddField("DEVICE_ID", BaseProfile.deviceID);
		WWW www = new WWW(BaseProfile.IP + "/checkLevel", form);
		while (!www.isDone)
		{
			yield return null;
		}
		if (www.error == null)
		{
			if (www.text.Contains("error"))
			{
				www.Dispose();
				// Classic-mode games and other scenes ignore the failure.
				if (Application.loadedLevelName == "Blitz" || (Application.loadedLevelName == "Game" && !BaseProfile.instance.isClassic))
				{
					this.noConnection.OpenPanel(false);
				}
				yield break;
			}
			if (this.noConnection.isShowing)
			{
				this.noConnection.ClosePanel();
			}
			www.Dispose();
		}
		else
		{
			www.Dispose();
			if (Application.loadedLevelName == "Blitz" || (Application.loadedLevelName == "Game" && !BaseProfile.instance.isClassic))
			{
				this.noConnection.OpenPanel(false);
			}
		}
		yield break;
	}

	private void Update()
	{
		this.checkTimer -= Time.unscaledDeltaTime;
		if (this.checkTimer < 0f)
		{
			// The first periodic check comes after 0.1 s, and later ones every 5 s; each starts a
			// new coroutine even if an earlier one is still waiting.
			this.checkTimer = 5f;
			base.StartCoroutine(this.CheckConnection());
		}
	}
}
