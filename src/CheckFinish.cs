using UnityEngine;

public class CheckFinish : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(type=="classic" && BaseProfile.instance.isClassic && BaseProfile.instance.TutorialShown 
		||type=="blitz" && !BaseProfile.instance.isClassic  || 
		   type=="tutorial" && BaseProfile.instance.isClassic &&!BaseProfile.instance.TutorialShown)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	public string type;
	// Update is called once per frame
	void Update () {
	
	}
}
