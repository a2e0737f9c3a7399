/*
 * Keeps one canvas alive across scene loads, and the newest instance replaces the older one. It
 * carries a tournament place to the next scene and opens the final tournament popup there. Each
 * frame it attaches the canvas to the last camera in Camera.allCameras.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopCanvas : MonoBehaviour
{
	Canvas canvas;
	public static Hashtable Undestoyable;

	private static ShopCanvas _instance;

	public FinalTournamentPopup tournament;

	public static ShopCanvas instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			// The older instance is destroyed and this one takes over, so the most recently loaded
			// canvas is the one that survives.
			Destroy(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	void Start () {
		canvas = GetComponent<Canvas>();
	}

	public bool show {
		get;
		set;
	}

	public int place {
		get;
		set;
	}

	public int score {
		get;
		set;
	}

	void OnLevelWasLoaded(int level) {
		if (show) {
			// Skips the scene named dummy and leaves show set, so the popup waits for the next
			// scene; place is passed along with 50000.
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "dummy") {
				show = false;
				tournament.Show(place, 50000);
			}
		}
	}

	void Update() {
		canvas.worldCamera = Camera.allCameras[Camera.allCamerasCount - 1];
	}
}
