/*
 * Adds a star display to the finish popup: on a successful classic game, the star count is stored
 * and the stars are shown only once the panel has finished opening.
 */
using UnityEngine;

[RequireComponent(typeof(PopupPanel))]
public class StarFinishPopup : FinishPopup
{
	[Header("StarBoard")]
	public StarBoard starBoard;

	int currentAreaCoins;

	public void Configure(bool success, int stars)
	{
		Configure(success);
		if(success && BaseProfile.instance.isClassic) 
		{
			starBoard.starsForShow = stars;
			panel.onPanelOpened.AddListener(()=>{starBoard.ShowStars();});
		}
	}
}
