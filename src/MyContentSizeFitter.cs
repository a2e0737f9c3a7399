/*
 * Sets the width of this RectTransform a moment after it wakes. The width is chosen from the game
 * mode, the payment type and the platform, and the height is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyContentSizeFitter : MonoBehaviour
{
	private RectTransform self;

	private float totalWidth;

	private void Awake()
	{
		self = GetComponent<RectTransform>();
		// The fit is delayed by 0.01 seconds instead of running in Awake, so it happens after
		// other objects have started.
		Invoke("Fit", 0.01f);
	}

	private void Fit()
	{
		if (!enabled)
			return;

		if (BaseProfile.instance.isClassic)
		{
			if(Main.payment == "pro")
				totalWidth = 12722;
			else
				totalWidth = 10926 + (Main.platform == "ios" ? 0 : 0);
		}
		else
		{
			if (Main.payment == "pro")
				totalWidth = 12532;
			else
				totalWidth = 10736 + (Main.platform == "ios" ? 1300 : 0);
		}

		// Only the x component of sizeDelta is replaced; the height is kept.
		Vector2 hold = self.sizeDelta;
		hold.x = totalWidth;
		self.sizeDelta = hold;
	}
}
