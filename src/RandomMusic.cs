using UnityEngine;

public class RandomMusic : MonoBehaviour {

    public AudioClip[] clips;

    NTMusic music;
	// Use this for initialization
	void Start () {
        music = GetComponent<NTMusic>();
        music.SetAudioClip(clips[ UnityEngine.Random.Range(0, clips.Length)]);
        music.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
