/*
 * Prepares the main menu screen when it starts: it sets game time back to normal speed, copies the
 * inspector's custom levels scene name into a static field, and makes the settings button open the
 * sound panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Menu : Main
{
    [Header("Menu")]
	public Button settingsButton;
	public PopupPanel soundPanel;

	[Header("Levels Type")]
	public bool loadGameAtFirstLaunch = true;
	public LevelsSceneType levelsSceneType = LevelsSceneType.LevelsGrid;
	/// <summary>
	/// Static, so the choice is shared across scenes: this starts as the grid scene's name, and the
	/// mode screen replaces it before it loads a levels scene.
	/// </summary>
	public static string levelsSceneName = LevelsSceneType.LevelsGrid.ToString();
	[SerializeField]
	public string customLevelsSceneHelper;
	public static string customLevelsScene;
	public enum LevelsSceneType { None, LevelsSimple, LevelsGrid, Custom };

	protected override void Start()
	{
		base.Start();

		Time.timeScale = 1;

		// The inspector value is copied into a static field here, so other scenes can read it
		// after this object is gone.
		customLevelsScene = customLevelsSceneHelper;

		settingsButton.onClick.AddListener(delegate
		{
			soundPanel.OpenPanel(false);
		});
	}
}
