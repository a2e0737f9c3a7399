/*
 * Grid version of the level screen. Start is overridden with an empty body, so the base class's
 * Start never runs. After every add, remove or clear of level buttons, the grid's horizontal
 * spacing is recalculated from the current number of children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelScreenTestGrid : LevelScreenTest
{
	public override void Start()
	{
	}

	public override void AddLevelButton()
	{
		base.AddLevelButton();
		ChangeSpacing();
	}

	public override void RemoveLevelButton()
	{
		base.RemoveLevelButton();
		ChangeSpacing();
	}

	public override void RemoveAllButtons()
	{
		base.RemoveAllButtons();
		// The stored button count is reset before the spacing is recalculated, so the next
		// additions start counting from zero.
		buttonCount = 0;
		ChangeSpacing();
	}

	void ChangeSpacing()
	{
		// The checks run in order, and each one that matches overwrites the one before it, so the
		// last threshold passed decides the result. For example, 22 children pass ">20" but not
		// ">24", which gives spacing 140. Vertical spacing is always 10.
		if (GetComponent<RectTransform>().childCount <= 10)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(240, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 10)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(240, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 15)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(220, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 20)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(140, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 24)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(80, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 28)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(40, 10);
		}
		
		if (GetComponent<RectTransform>().childCount > 32)
		{
			GetComponent<GridLayoutGroup>().spacing = new Vector2(5, 10);
		}
	}
}
