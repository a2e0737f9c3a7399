/*
 * Holds the popup panels behind the static inst, which Awake sets; InitAll, started as a
 * coroutine, waits one second and then initializes the collection and achievement panels.
 */
using UnityEngine;
using System.Collections;

public class PopUpController : MonoBehaviour {

    public static PopUpController inst;

    public CollectionPopup CollectionPanel;
    public DiceOpenPopUp DicePanel;
    public FinalTournamentPopup FinalTournamentPanel;
    public NoConnectioPopup NoConnectionPanel;
    public AchivmentController AchivmentPanel;
    public achivePopUp ShowAchivmentPanel;
    public BonusPopUp BonusPanel;

    void Awake()
    {
        inst = this;
    }

    public IEnumerator InitAll()
    {
        yield return new WaitForSeconds(1f);
        CollectionPanel.Init();
        AchivmentPanel.Init();
    }
}
