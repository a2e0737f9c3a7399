/*
 * Flips a slider between 0 and 1 with a short tween on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
	public Slider slider;

	private bool volumeOn;

	private void Start()
	{
	}

	public void OnClick()
	{
		// A value above 0.5 counts as on; the tween runs from the current state's end value to the
		// other over 0.1 s, ignoring time scale.
		this.volumeOn = (this.slider.value > 0.5f);
		// Cancelling a running tween first keeps two tweens from writing the slider at once.
		if (LeanTween.isTweening(this.slider.gameObject))
		{
			LeanTween.cancel(this.slider.gameObject);
		}
		LeanTween.value(this.slider.gameObject, this.volumeOn ? 1f : 0f, this.volumeOn ? 0f : 1f, 0.1f).setIgnoreTimeScale(true).setOnUpdate(delegate(float value)
		{
			this.slider.value = value;
		});
	}

	private void Update()
	{
	}
}
