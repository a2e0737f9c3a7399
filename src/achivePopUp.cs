/*
 * Closes itself 3.5 seconds after each enable, shortly before AchivmentCheck's four-second wait
 * ends.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class achivePopUp : PopupPanel
{
    public Text nameAchive;
        
    void OnEnable()
    {
        StartCoroutine(HidePopup());
    }

    IEnumerator HidePopup()
    {
        yield return new WaitForSeconds(3.5f);
        ClosePanel();
    }
}
