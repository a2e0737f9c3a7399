/*
 * A test screen of level buttons made from a prefab under this transform (its layout group places
 * them). Buttons are numbered from buttonCount, the count of buttons added so far; removing the
 * last button steps it back, clearing keeps it (the grid version resets it).
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScreenTest : MonoBehaviour
{
	public GameObject levelButtonPrefab;
	public int startButtons = 10;

	protected int buttonCount;

	public virtual void Start()
	{
		for (int i = 0; i < startButtons; i++)
			AddLevelButton();
	}

	public virtual void AddLevelButton()
	{
		GameObject button = Instantiate(levelButtonPrefab, transform);
		buttonCount++;
		button.name = "LevelButton " + buttonCount;
		Text label = button.GetComponentInChildren<Text>();
		if (label != null)
			label.text = buttonCount.ToString();
	}

	public virtual void RemoveLevelButton()
	{
		if (transform.childCount == 0)
			return;
		// Removed at once, so the child count is right for the layout straight after.
		DestroyImmediate(transform.GetChild(transform.childCount - 1).gameObject);
		buttonCount = Mathf.Max(0, buttonCount - 1);
	}

	public virtual void RemoveAllButtons()
	{
		while (transform.childCount > 0)
			DestroyImmediate(transform.GetChild(transform.childCount - 1).gameObject);
	}
}
