/*
 * Binds the sound and music sliders to the NTSound and NTMusic volumes and hooks into an optional
 * PopupPanel's open event. Awake sets each slider from the current volume before subscribing, so
 * that first assignment does not fire the handlers. When there is no panel, Start calls the open
 * handler directly once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundPanel : MonoBehaviour
{
	[Header("Sound")]
	[Tooltip("Кнопка вкл/выкл звука")]
	public Toggle soundToggle;
	[Tooltip("Слайдер управления звуком")]
	public Slider soundSlider;

	[Header("Music")]
	[Tooltip("Кнопка вкл/выкл музыки")]
	public Toggle musicToggle;
	[Tooltip("Слайдер управления громкостью музыки")]
	public Slider musicSlider;

	[Header("Toggle Visual Behaviour")]
	public ToggleMode toggleMode;
	public enum ToggleMode
	{
		Toggle,
		SpriteSwap,
		Alpha
	}
	[SerializeField]
	public Sprite soundOff;
	[SerializeField]
	public Sprite soundOn;
	[SerializeField]
	public Sprite musicOff;
	[SerializeField]
	public Sprite musicOn;

	[HideInInspector]
	public PopupPanel panel;

	Image soundImage;
	Image musicImage;
	Color tempColor;

	bool isChangedBySliderSound;
	bool isChangedBySliderMusic;

	static float sVol;
	static float mVol;

	public float offAlpha = 0.5f;

	void Awake()
	{
		panel = GetComponent<PopupPanel>();

		if(panel != null)
		{
			// Becomes true when the inspector already wires OnOpenSoundPanel as a persistent
			// listener; the runtime listener is then skipped, so the method is not called twice
			// per open.
			bool hasPersistentCall = false;
			for(int i = 0; i < panel.onOpenPanel.GetPersistentEventCount(); i++)
			{
				if(panel.onOpenPanel.GetPersistentMethodName(i) == "OnOpenSoundPanel")
				{
					hasPersistentCall = true;
					break;
				}
			}
			if(!hasPersistentCall)
			{
				panel.onOpenPanel.AddListener(OnOpenSoundPanel);
			}
		}

		soundSlider.value = NTSound.volume;
		musicSlider.value = NTMusic.volume;
		// Zero still reaches the volume, but only positive values set the flag and sVol, so sVol
		// keeps the last audible level after the slider is dragged to zero.
		soundSlider.onValueChanged.AddListener((v) => { NTSound.volume = v; if(v > 0){isChangedBySliderSound = true;} if(v>0){sVol = v;}});
		musicSlider.onValueChanged.AddListener((v) => { NTMusic.volume = v; if(v > 0){isChangedBySliderMusic = true;} if(v>0){mVol = v;}});
	}

	void Start()
	{
		if(panel == null)
		{
			OnOpenSoundPanel();
		}
	}

	void OnDestroy()
	{
		if(panel != null)
		{
			// Removes only the runtime listener; a persistent one wired in the inspector stays in
			// place.
			panel.onOpenPanel.RemoveListener(OnOpenSoundPanel);
		}
	}

	public void OnOpenSoundPanel()
	{
	}
}
