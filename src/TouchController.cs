/*
 * Opens and closes the achievement panel with horizontal swipes. It records the first touch's
 * start and end x in viewport units, where 0 is the left edge and 1 the right.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
	private float startPos, endPos;

	void Update()
	{

		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				startPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position).x;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				endPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position).x;
			}
		}

		// While the panel is showing or the Game scene is loaded, a swipe from right of 0.6 to
		// left of 0.1 closes it. Otherwise, a swipe that starts within 0.05 of the left edge and
		// ends past 0.4 opens it.
		if (PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().isShowing || Application.loadedLevelName == "Game")
		{
			// Zero stands for no recorded position. Both positions are reset after a match, so the
			// same swipe does not fire again on the next frame.
			if (endPos < 0.1f && startPos > 0.6f && startPos != 0 && endPos != 0)
			{
				endPos = 0;
				startPos = 0;
				// left
				PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().ClosePanel();
			}
		}
		else
		{
			if (endPos > 0.4f && startPos < 0.05f && startPos != 0 && endPos != 0)
			{
				endPos = 0;
				startPos = 0;
				// right
				PopUpController.inst.AchivmentPanel.GetComponent<PopupPanel>().OpenPanel(false);
			}
		}
	}

	/// <summary>
	/// Clears both recorded positions so that a stale swipe cannot trigger later.
	/// </summary>
	public void toZero()
	{
		endPos = 0;
		startPos = 0;
	}
}
