using UnityEngine;
using UnityEngine.UI;
public class NoConnectioPopup : MonoBehaviour {

    PopupPanel popup;
    public Button menuBtn;
    // Use this for initialization
    void Start () {
        popup = GetComponent<PopupPanel>();
        menuBtn.onClick.AddListener(() =>
        {
            popup.ClosePanel();
        });
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
