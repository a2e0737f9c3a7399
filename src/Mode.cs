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

		// The isOn value is never checked, so the handler runs whenever the toggle changes, both
		// when it turns on and when it turns off.
		classicButton.onValueChanged.AddListener(delegate(bool isOn)
		{
			BaseProfile.instance.isClassic = true;
			Menu.levelsSceneName = "LevelsGrid";
			LoadSceneS(Menu.levelsSceneName, true);
		});

		timemodButton.onValueChanged.AddListener(delegate(bool isOn)
		{
			BaseProfile.instance.isClassic = false;
			Menu.levelsSceneName = "LevelsTimeMode";
			LoadSceneS(Menu.levelsSceneName, true);
		});
	}
}
