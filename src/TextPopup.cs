/*
 * Fills a label inside a PopupPanel: every open writes the inspector text, and ShowMessage writes
 * a given message and then opens the panel.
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
		SetText(message);
		panel.OpenPanel(false);
	}
}
