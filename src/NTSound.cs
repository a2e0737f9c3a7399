/*
 * A sound effect: an AudioSource on the object and the clip it plays, found by the object's name
 * with GetSound. The volume is one for all sounds and is kept in PlayerPrefs.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NTSound : MonoBehaviour {
    public AudioClip clip;


    public static float volume {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
        set {
            PlayerPrefs.SetFloat("SoundVolume", value);
            PlayerPrefs.Save();
        }
    }

    private AudioSource source {
        get { return GetComponent<AudioSource>(); }
    }

    public static NTSound GetSound (string name) {
        foreach (NTSound sound in FindObjectsOfType<NTSound>()) {
            if (sound.name == name) {
                return sound;
            }
        }
        Debug.LogWarning("No sound " + name);
        return null;
    }

    public void Play () {
        if (clip != null) {
            source.clip = clip;
        }
        source.volume = volume;
        source.Play();
    }

    public void PlayOneShot () {
        source.PlayOneShot(clip != null ? clip : source.clip, volume);
    }
}
