using UnityEngine;

public class ShopBtnScript : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
		gameObject.SetActive (!BaseProfile.instance.showMessage);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
