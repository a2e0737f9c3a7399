/*
 * Popup for an opened dice or for the tutorial. Start localizes its title once, and each time it
 * is enabled a coroutine closes it after 3.5 seconds of scaled time, so it also closes itself when
 * reopened.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DiceOpenPopUp : PopupPanel
{
	public Text TextOpend;  // Заголовок попапа
	public Image Dice; // Кубик
	public Image imgOnTheDice; // Подпись кубика
	public GameObject maskDice;
	public GameObject maskTutor;
	public Sprite spriteForDice;
	public Sprite spriteForTutor;

	void Start()
	{
		TextOpend.text = Localization.GetText("DiceOpen");
	}

	void OnEnable()
	{
		StartCoroutine(HidePopup());
	}

	public void BtnYouTube() // Кнопка перейти на ютуб
	{
		Application.OpenURL("https://youtu.be/tk1adj7Wl8M");
	}

	IEnumerator HidePopup()
	{
		yield return new WaitForSeconds(3.5f);
		ClosePanel();
	}
}
