/*
 * An empty component: Start and Update do nothing.
 */
using UnityEngine;

public class RemoveAds : MonoBehaviour {

	void Start () {
		
	}

	void Update () {
	
	}
}
