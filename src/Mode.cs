/*
 * Lets the player choose between the classic and timed modes. The toggle for the saved mode is
 * switched on first. After that, choosing a toggle stores the mode, records which levels scene
 * goes with it, and loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class Mode : Main
{
    [Header("Mode")]
	public Toggle classicButton;
	public Toggle timemodButton;

	private void Start()
	{
		base.Start();

		(BaseProfile.instance.isClassic ? classicButton : timemodButton).isOn = true;

		// Only the toggle that turns on chooses; the one its group turns off does nothing.
		classicButton.onValueChanged.AddListener(delegate(bool isOn)
		{
			if (!isOn)
				return;
			BaseProfile.instance.isClassic = true;
			Menu.levelsSceneName = "LevelsGrid";
			LoadSceneS(Menu.levelsSceneName, true);
		});

		timemodButton.onValueChanged.AddListener(delegate(bool isOn)
		{
			if (!isOn)
				return;
			BaseProfile.instance.isClassic = false;
			Menu.levelsSceneName = "LevelsTimeMode";
			LoadSceneS(Menu.levelsSceneName, true);
		});
	}
}
