/*
 * Sets a Text component's colour to one of two preset colours, depending on a toggle's on or off
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTextColor : MonoBehaviour {

	public Color toggleOn;
	public Color toggleOff;

	Text text;

	void Start () {
	}

	public void ChangeColor(bool isOn){
		// Fetches the Text on the first call and reuses it afterwards.
		if ( text == null ) {
			text = GetComponent<Text>();
		}
		if ( isOn ) {
			text.color = toggleOn;
		} else {
			text.color = toggleOff;
		}
	}
	
	void Update () {
	
	}
}
