/*
 * Keeps one timer object alive across scene loads, and a newer copy replaces any older one. While
 * the game is not paused and OpenBanner is false, the timer counts down from 120 seconds. At zero
 * it sets OpenBanner back to true and restarts at 120.
 */
using UnityEngine;
using Fyber;
using UnityEngine.UI;

public class TimerBanner : MonoBehaviour {
	static TimerBanner _instance;
	public static TimerBanner instance{
		get{
			return _instance;
		}
	}
	public bool OpenBanner = true;
	public float timer = 120;
	// Use this for initialization
	void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// The older instance is destroyed, so the most recently loaded copy is the one that
			// survives.
			Destroy(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void Start(){
		timer = 120;
	}
	
	void Update () {
		if (Time.timeScale != 0) {
			if(!OpenBanner && timer >= 0)
			{
				timer -= Time.deltaTime;
			}
			if(timer <= 0)
			{
				OpenBanner = true;
				timer = 120;
			}
		}
	}

	public static void TryShowInterstitial()
	{
		AMEvents.Ad.Interstitial.ShowInterstitial ();
	}
}
