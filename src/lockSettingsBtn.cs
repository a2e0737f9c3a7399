/*
 * When its listener runs, adds the value 50 to DiceCheck.stackDice, skipping the add if 50 is
 * already present.
 */
using UnityEngine;
using UnityEngine.UI;

public class lockSettingsBtn : MonoBehaviour {

	Button getButton;

	// Use this for initialization
	void Start () {
	}

	public void infoListener(){
		if(!DiceCheck.stackDice.Contains(50)) {
			DiceCheck.stackDice.Add(50);
		}
	}


}
