/*
 * Shows a popup for each newly unlocked achievement, one at a time, from a static queue that
 * Archive.CheckAchievements fills. A coroutine started in Start takes the oldest entry, shows it
 * for four seconds, then waits half a second before checking again. The popup's button is rebound
 * to scroll the achievement panel to that entry. AddValue bumps a PlayerPrefs counter and reruns
 * the controller's full check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchivmentCheck : MonoBehaviour 
{
    public static List<Achivment> stackAchive = new List<Achivment>();
    public static AchivmentController controller;
    public achivePopUp popUp;
    private bool inWork;
    public Button OpenAchive;
    void Start () 
    {
        controller = PopUpController.inst.AchivmentPanel;
        StartCoroutine(PopupsCreator());
    }
    
    IEnumerator PopupsCreator()
    {
        while (true)
        {
            if (stackAchive.Count != 0 && inWork == false)
            {
                this.ShowPopup(stackAchive[0]);
                yield return new WaitForSeconds(4);
            }
            else
            {
                yield return null;
            }

            ToDefaultState();
            yield return new WaitForSeconds(0.5f);
        }
    }


    void ShowPopup (Achivment pop)
    {
        var id = pop.ID;

        OpenAchive.onClick.RemoveAllListeners();
        OpenAchive.onClick.AddListener(() =>
        {
            controller.MoveToCurrAchive(id);
        });


        inWork = true;
        popUp.OpenPanel(false);
        popUp.nameAchive.text = Localization.GetText(pop.Name);
        // Removing the shown entry lets the next loop take the following one.
        stackAchive.Remove(pop);
    }

    void ToDefaultState()
    {
        this.inWork = false;
    }

    /// <summary>
    /// The count for an absent key starts at 0, so the first call stores 1; controller must already
    /// be assigned in Start.
    /// </summary>
    public static void AddValue(string value)
    {
        PlayerPrefs.SetInt(value, PlayerPrefs.GetInt(value, 0) + 1);
        controller.CheckAllAchive();
    }
 }
