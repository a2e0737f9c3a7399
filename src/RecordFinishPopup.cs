/*
 * Extends the finish popup with two score labels: the base Configure applies the success state
 * first, then both numbers are written as plain integer text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class RecordFinishPopup : FinishPopup
{
	[Header("Scores")]
	public Text currentScoreText;
	public Text highScoreText;

	public void Configure(bool success, int curScore, int highScore)
	{
		Configure(success);
		currentScoreText.text = curScore.ToString();
		highScoreText.text = highScore.ToString();
	}
}
