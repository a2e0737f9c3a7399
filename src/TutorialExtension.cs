/*
 * Plays a chain of tutorial popups: the first opens on Start and each stage's close opens the next
 * after its delay. A PlayerPrefs flag decides whether it runs and is set to 0 after starting when
 * disableTutorial is on.
 */
using UnityEngine;
using System.Collections;

public class TutorialExtension : MonoBehaviour {

	public PopupPanel[] stages;
	public float[] delays;

	public bool disableTutorial = true;


	public static bool showTutorial = true;


	void Awake() {
	}

	// Use this for initialization
	void Start () {
		showTutorial = (PlayerPrefs.GetInt("show_tutorial", 1) == 1);
		if (!showTutorial)
			return;
		
		// delays is indexed by the next stage, so it needs as many entries as stages; delays[0] is
		// not read.
		for (int i = 0; i < stages.Length - 1; i++) {
			int ix = i;
			stages[ix].onPanelClosed.AddListener(()=>{StartStage(ix + 1, delays[ix + 1]);});
		}
		if (showTutorial)
			stages[0].OpenPanel(false);
		if (disableTutorial)
			PlayerPrefs.SetInt("show_tutorial", 0);

	}

	public void StartStage(int index, float delay) {
		StartCoroutine(InvokeStagePopup(index, delay));
	}

	IEnumerator InvokeStagePopup(int index, float delay) {
		yield return new WaitForSeconds(delay);
		stages[index].OpenPanel(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
