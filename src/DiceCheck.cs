/*
 * Shows queued dice popups one at a time. Any code can push ids onto the static list, and a loop
 * coroutine started in Start shows the first id, waits, removes that id and pauses half a second
 * before it checks again. The id 50 opens the tutorial panel instead of a dice picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DiceCheck : MonoBehaviour
{
	public DiceOpenPopUp popUp;

	/// <summary>
	/// Static, so it is shared by every DiceCheck; only the first entry is shown, and Remove
	/// deletes the first matching value.
	/// </summary>
	public static List<int> stackDice = new List<int>(); // Пушим номер кубика

	bool inWork = false;
	int id;

	void Start()
	{
		StartCoroutine(PopupsCreator());
	}

	IEnumerator PopupsCreator() // Проверяем не в состоянии отработки нужно ли создать попап кубика
	{
		while(true)
		{
			if(stackDice.Count != 0 && !inWork)
			{
				ShowPopup(stackDice[0]);
				// Four seconds outlasts the popup's own 3.5-second auto-close before the id is
				// dequeued.
				yield return new WaitForSeconds(4);
			}
			else
			{
				yield return null;
			}

			ToDefaultState();

			yield return new WaitForSeconds(0.5f);
		}
	}

	void ShowPopup(int diceId)
	{
		popUp.maskDice.SetActive(false);
		popUp.maskTutor.SetActive(false);

		if(diceId != 50)
		{
			inWork = true;
			popUp.maskDice.SetActive(true);
			// Sprites load from Resources by id, e.g. id 3 loads "imgDice/3" and "imgOnTheDice/3".
			popUp.Dice.sprite = Resources.Load<Sprite>("imgDice/" + diceId.ToString()); // Загружаем картинку куба
			popUp.imgOnTheDice.sprite = Resources.Load<Sprite>("imgOnTheDice/" + diceId.ToString()); // Загружаем картинку на кубе
			popUp.GetComponent<UnityEngine.UI.Image>().sprite = popUp.spriteForDice;
		}
		else
		{
			// Открытие туториала
			inWork = true;
			popUp.maskTutor.SetActive(true);
			popUp.GetComponent<UnityEngine.UI.Image>().sprite = popUp.spriteForTutor;
		}

		popUp.OpenPanel(false);
		// Kept so that ToDefaultState removes this id once the wait ends.
		id = diceId;
	}

	void ToDefaultState()
	{
		inWork = false;
		stackDice.Remove(id);
	}
}
