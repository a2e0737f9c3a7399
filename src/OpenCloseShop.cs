using UnityEngine;

public class OpenCloseShop : MonoBehaviour {

    public PopupPanel shop;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
