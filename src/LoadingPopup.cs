/*
 * Shows loading progress on whichever of a slider and a text label are set, using the PopupPanel
 * on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class LoadingPopup : MonoBehaviour {
	public Slider progressBar;
	public Text progressLabel;

	public string loadingText = "Loading";

	[HideInInspector]
	public PopupPanel panel;
	// Use this for initialization
	void Awake () {
		panel = GetComponent<PopupPanel>();
	}

	public void SetProgress(float progress) {
		if (progressBar)
			progressBar.value = progress;

		if (progressLabel) {
			// The fraction becomes a truncated percent, e.g. 0.456 shows "Loading 45%".
			progressLabel.text = loadingText + " " + ((int)(progress * 100)).ToString() + "%";
		}
	}
}
