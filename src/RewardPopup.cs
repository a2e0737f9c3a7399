/*
 * Opened from a locked level's locker: shows the stars that level needs (three per level index, as
 * the level button shows) against the stars the player has.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class RewardPopup : MonoBehaviour
{
	public Text needStars;
	public Text haveStars;

	public void OpenPanel(int levelIndex)
	{
		needStars.text = "x " + levelIndex * 3;
		haveStars.text = MahjongLevelButton.numStars + " / " + levelIndex * 3;
		GetComponent<PopupPanel>().OpenPanel(false);
	}
}
