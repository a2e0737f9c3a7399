/*
 * On Awake, deactivates every object in freeObj when Main.payment is "pro".
 */
using UnityEngine;

public class proPayment : MonoBehaviour {

	public GameObject[] freeObj;
	void Awake(){
		if( freeObj.Length == 0 || Main.payment != "pro") return;
		foreach(GameObject g in freeObj){
			g.SetActive (false);
		}

	}
}
