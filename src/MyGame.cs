/*
 * Game subclass whose lifecycle overrides only pass through to the base class. When level data has
 * finished loading, it writes fixed values for score and highscore. On success it also completes
 * the current level with three stars, then hands control to the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MyGame : Game
{
    [Header("MyGame")]
    public Button myButton;

    protected override void Awake()
	{
		base.Awake();

	}

	protected override void Start()
	{
		base.Start();

	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void OnDestroy()
	{
		// Always call the base of this override function.
		base.OnDestroy();

	}

	protected override void LoadFinishData(bool success)
	{
		// Both branches set the same score of 100 and highscore of 200; only a successful load
		// completes the level.
		if (success)
		{
			BaseProfile.instance.score = 100;
			BaseProfile.instance.highscore = 200;
			int stars = 3;
			LevelManager.instance.CompleteLevel(stars);
		}
		else
		{
			BaseProfile.instance.score = 100;
			BaseProfile.instance.highscore = 200;
		}

		// Always call the base of this override function.
		base.LoadFinishData(success);
	}
}
