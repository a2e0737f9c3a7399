/*
 * Waits 3 seconds after Awake, then makes its Button interactable and shows its Image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BtnAchivment : MonoBehaviour
{
	private void Awake()
	{
		StartCoroutine(this.EnableAfterDelay());
	}

	private IEnumerator EnableAfterDelay()
	{
		yield return new WaitForSeconds(3f);
		this.GetComponent<Button>().interactable = true;
		this.GetComponent<Image>().enabled = true;
		yield break;
	}
}
