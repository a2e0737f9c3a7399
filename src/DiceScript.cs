using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DiceScript : MonoBehaviour
{
	public int id;
	Toggle toggle;
	GameObject lockObj;

	public RectTransform light;
	RectTransform transf; // Трансформ кубика
	Vector2 glareEnd = new Vector2(180, -153);
	int glareCountdown;
	public static bool canShow = false;

	void Awake()
	{
		// Once, so that each enable does not add the handler again.
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener((arg) => {
			if(arg)
			{
				BaseProfile.instance.selectedDice = id;
				Main.instance.customEvent("TapDice", "NumberDice", id.ToString());
				transform.parent.GetComponent<RectTransform>().localScale = Vector2.one * 1.2f;
			}
			else
				transform.parent.GetComponent<RectTransform>().localScale = Vector2.one;
		});
	}

	void OnEnable()
	{
		transf = GetComponent<RectTransform>();

		lockObj = transform.FindChild("Lock").gameObject;
		id = int.Parse(name.Substring("dice".Length));

		if(id <= BaseProfile.instance.numOpenDice) // Если id кубика меньше или равно доступным кубикам игрока
		{
			toggle.interactable = true;
			lockObj.SetActive(false); // Открываем кубик
		}
		else
			toggle.interactable = false; // Закрываем кубик
		
		if(id == BaseProfile.instance.selectedDice)
			toggle.isOn = true; // Выбираем выбранный кубик

		// Эффект для открытого кубика
		if(canShow && id == BaseProfile.instance.numOpenDice)
		{
			Show();
		}
	}

	public void Show()
	{
		canShow = false;

		glareCountdown = 7;
		light.anchoredPosition = -glareEnd; // Устанавливаем блик в начальное положение
		StartCoroutine(ShowAnim()); // Начинаем анимацию блика
		AnimScale();
	}

	void AnimScale()
	{
		LeanTween.scale(transf, Vector2.one * 1.05f, 0.3f).setIgnoreTimeScale(true).setOnComplete(() => {

			LeanTween.scale(transf, Vector2.one, 0.3f).setIgnoreTimeScale(true).setOnComplete(() => {

				AnimScale();
			});
		});
	}

	IEnumerator ShowAnim() // Корутина анимации блика
	{
		yield return new WaitForSeconds(glareCountdown == 7 ? 1 : 3);
		glareCountdown--;

		LeanTween.move(light, glareEnd, 0.6f).setIgnoreTimeScale(true).setOnComplete(() => {

			light.anchoredPosition = -glareEnd;
			StartCoroutine(ShowAnim());
		});
	}
}
