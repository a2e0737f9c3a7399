/*
 * Edits the player's name: it shows the profile name on enable and clears the field when selected.
 * On end of editing, a name shorter than three characters reverts to the stored one; otherwise it
 * is saved to the profile and posted to Set_UserName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NameField : MonoBehaviour, ISelectHandler {
    public InputField input;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        input.text = BaseProfile.instance.name;
    }

    public void OnSelect(BaseEventData baseevent)
    {
        input.text = string.Empty;
    }

    public void OnEndEdit()
    {
        if (input.text.Length < 3)
        {
            CheckName();
            return;
        }

        BaseProfile.instance.name = input.text;

        WWWForm form = new WWWForm();
        form.AddField("DEVICE_ID", BaseProfile.deviceID);
        form.AddField("NAME", input.text);
        // The request is started and never read, so the result of the upload is not checked.
        new WWW(BaseProfile.IP + "/Set_UserName", form);
    }

    public void CheckName()
    {
        
        input.text = BaseProfile.instance.name;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
