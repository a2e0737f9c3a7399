/*
 * Fills a label inside a PopupPanel: every open writes the inspector text, and ShowMessage opens
 * the panel and then writes a given message over it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class TextPopup : MonoBehaviour
{
	public Text textLabel;

	[Multiline(5)]
	public string text;

	[HideInInspector]
	public PopupPanel panel;

	public void Awake()
	{
		panel = GetComponent<PopupPanel>();
		panel.onOpenPanel.AddListener(() => { SetText(); });
	}

	public void SetText()
	{
		textLabel.text = text;
	}

	public void SetText(string message)
	{
		textLabel.text = message;
	}

	public void ShowMessage(string message)
	{
		panel.OpenPanel(false);
		SetText(message);
	}
}
