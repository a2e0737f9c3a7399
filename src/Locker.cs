/*
 * Holds a level index and a button field; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Locker : MonoBehaviour {

    public int lvlIndex;
    Button btn;

	void Start () {
	    
        
	}
	
	void Update () {
	
	}
}
