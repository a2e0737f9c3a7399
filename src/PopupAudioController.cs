/*
 * Changes music while its popup panel is open. On open it pauses the music or fades it to
 * musicVolume over the panel's tween time, saving the prior volume. On close it unpauses or fades
 * back to that saved volume.
 */
using UnityEngine;

[RequireComponent(typeof(PopupPanel))]
public class PopupAudioController : MonoBehaviour {
	public enum AudioBehaviour {
		None, Pause, Fade
	}
	public AudioBehaviour musicBehaviour;
	public LeanTweenType musicEase = LeanTweenType.linear;
	public AudioBehaviour soundBehaviour;
	public LeanTweenType soundEase = LeanTweenType.linear;

	public float musicVolume;
	public float soundVolume;

	private float resumeMusicVolume;
	private float resumeSoundVolume;

	private PopupPanel _panel;
	public PopupPanel panel {
		get {
			if (_panel == null) {
				_panel = GetComponent<PopupPanel>();
			} return _panel;
		}
	}

	void Awake() {
		panel.onOpenPanel.AddListener(OnOpenPanel);
		panel.onClosePanel.AddListener(OnClosePanel);
	}

	void OnEnable() {
		// With no panel found, opening behaviour is applied directly on enable.
		if (panel == null)
			OnOpenPanel();
	}

	void OnDestroy() {
		// Listeners are removed so a surviving panel stops calling this destroyed controller.
		if (panel != null) {
			panel.onOpenPanel.RemoveListener(OnOpenPanel);
			panel.onClosePanel.RemoveListener(OnClosePanel);
		}
	}

	void OnOpenPanel() {
		switch (musicBehaviour) {
		case AudioBehaviour.Pause:
			NTMusic.instance.Pause();
			break;
		case AudioBehaviour.Fade:
			// Saved before fading so OnClosePanel can fade back to it.
			resumeMusicVolume = NTMusic.instance.localVolume;
			NTMusic.instance.FadeVolume(musicVolume, panel.tweenTime, musicEase, true);
			break;
		default:
		case AudioBehaviour.None:		
			break;
		}
	}

	void OnClosePanel() {
		switch (musicBehaviour) {
		case AudioBehaviour.Pause:
			NTMusic.instance.UnPause();
			break;
		case AudioBehaviour.Fade:
			NTMusic.instance.FadeVolume(resumeMusicVolume, panel.tweenTime, musicEase, true);
			break;
		default:
		case AudioBehaviour.None:		
			break;
		}
	}
}
