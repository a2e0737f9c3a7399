/*
 * The music player. Its source plays at the music volume, kept in PlayerPrefs, times localVolume,
 * which FadeVolume tweens (popups fade the music down and back).
 */
using UnityEngine;

/// <summary>
/// Keeps the AudioSource volume equal to the saved music volume times a local factor, recomputing
/// it on Awake, before each Play and whenever either value is set; the static setter reaches the
/// live player through instance.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class NTMusic : MonoBehaviour {
    public static NTMusic instance;

    private float _localVolume = 1f;

    /// <summary>
    /// Defaults to 1 when nothing is saved; setting it saves PlayerPrefs at once, and with no live
    /// player it only stores the value.
    /// </summary>
    public static float volume {
        get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
        set {
            PlayerPrefs.SetFloat("MusicVolume", value);
            PlayerPrefs.Save();
            if (instance != null) {
                instance.ApplyVolume();
            }
        }
    }

    public float localVolume {
        get { return _localVolume; }
        set {
            _localVolume = value;
            ApplyVolume();
        }
    }

    private AudioSource source {
        get { return GetComponent<AudioSource>(); }
    }

    void Awake () {
        instance = this;
        ApplyVolume();
    }

    void OnDestroy () {
        if (instance == this) {
            instance = null;
        }
    }

    public void Play () {
        ApplyVolume();
        source.Play();
    }

    public void Pause () {
        source.Pause();
    }

    public void UnPause () {
        source.UnPause();
    }

    public void SetAudioClip (AudioClip clip) {
        source.clip = clip;
    }

    public void FadeVolume (float to, float time, LeanTweenType ease, bool ignoreTimeScale) {
        // Cancels any running tween on this object first, so a new fade replaces the old one
        // rather than both writing localVolume.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, v => { localVolume = v; }, localVolume, to, time).setEase(ease).setIgnoreTimeScale(ignoreTimeScale);
    }

    private void ApplyVolume () {
        // With volume 0.8 and localVolume 0.5, the source plays at 0.4.
        source.volume = volume * _localVolume;
    }
}
