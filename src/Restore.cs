/*
 * Restore-purchases button that deactivates its object in Start. When pressed, it asks the shop to
 * restore if the network is reachable and otherwise opens the no-connection panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Restore : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive( false );

		if ( Main.isPro ) {
			this.gameObject.SetActive( false );
		}
	}

	public void RestorePurchases(){
		if ( Application.internetReachability != NetworkReachability.NotReachable ) {
			
			// Looks the shop up by object name on every press, so the scene needs an object named
			// UnityIAP that carries a UnityIAPShop.
			GameObject.Find("UnityIAP").GetComponent<UnityIAPShop>().RestorePurchases();
		} else {
			PopUpController.inst.NoConnectionPanel.GetComponent<PopupPanel>().OpenPanel(false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
