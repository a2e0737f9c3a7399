/*
 * Vertical version of the level screen. Its empty Start keeps the base class's Start from running,
 * and each button method only passes the call to the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prime31;

public class LevelScreenTestVertical : LevelScreenTest
{
	public override void Start()
	{
	}

	private void Update()
	{
	}

	public override void AddLevelButton()
	{
		base.AddLevelButton();
	}

	public override void RemoveLevelButton()
	{
		base.RemoveLevelButton();
	}

	public override void RemoveAllButtons()
	{
		base.RemoveAllButtons();
	}
}
