/*
 * Resizes the grid once in Start so that five rows fill the object's height. Each row's icon, text
 * and button then shift sideways by the change in cell height, and the label is scaled to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGrid : MonoBehaviour
{
	public RectTransform[] icons;
	public RectTransform[] text;
	public RectTransform[] buttons;
	public RectTransform label;

	void Start()
	{
		RectTransform rectTransf = gameObject.GetComponent<RectTransform>();
		GridLayoutGroup grid = gameObject.GetComponent<GridLayoutGroup>();
		// Positive when cells shrink: old height 200 and rect height 800 give a new height of 160
		// and a delta of 40, so icons move 40 right, text moves 10 right and buttons move 40 left.
		float delta = grid.cellSize.y - rectTransf.rect.height / 5f; // Разница между старой и новой высотой ячейки
		grid.cellSize = new Vector2(rectTransf.rect.width, rectTransf.rect.height / 5f);

		// text and buttons are indexed by the icons count, so they need at least as many entries.
		for(int i = 0; i < icons.Length; i++)
		{
			icons[i].localPosition = new Vector2(icons[i].localPosition.x + delta, icons[i].localPosition.y);
			text[i].localPosition = new Vector2(text[i].localPosition.x + delta * 0.25f, text[i].localPosition.y);
			buttons[i].localPosition = new Vector2(buttons[i].localPosition.x - delta, buttons[i].localPosition.y);
		}

		// cellSize.y + delta equals the old height, so this is new over old: 160/200 gives 0.8.
		label.transform.localScale = Vector2.one * (grid.cellSize.y / (grid.cellSize.y + delta));
	}

	void Update()
	{
	}
}
