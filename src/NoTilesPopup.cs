using UnityEngine;
using System.Collections;

public class NoTilesPopup : MonoBehaviour {

    private PopupPanel popup;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        if (popup == null)
        {
            popup = GetComponent<PopupPanel>();
        }
        StartCoroutine(HidePopup());
    }

    IEnumerator HidePopup()
    {
        yield return new WaitForSeconds(2.0f);
        popup.ClosePanel();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
