/*
 * Runs the card collection popup. Init caches the panel and wires the buttons. The get button
 * spends one of each of the eight card counts, raises numOpenDice, reports both through Checker
 * and plays an unlock animation that closes after 5 s. UpdateCards shows each count and dims empty
 * ones. It enables the get button only when every count is positive and fewer than 5 dice are
 * open. OnOpen reloads the counts from the static nCards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class CollectionPopup : MonoBehaviour {
    
    private PopupPanel popup;
    public Card[] cards;
    public Button getButton;
    public Button infoBtn;
    public Image imgLockImg;

    /// <summary>
    /// These starting counts hold until OnOpen assigns nCards; after that both names refer to one
    /// array, so later decrements also change nCards.
    /// </summary>
    private int[] numCard = new int[] { 1, 1, 1, 1, 0, 1, 0, 1 };
    public static int[] nCards = new int[8];
	
	
	
	[Header("")]
	[Header("Animation Get Dice")]
	[Header("")]
	public Animator controller;
    public Image tile;
    public Image type;
    public Sprite[] tileBack;
    public Sprite[] tileType;

    private bool interactable = true;

    public void Init() {
        UpdateCards();
        popup = GetComponent<PopupPanel>();
        Main.CollectionsPopup = popup;        
        infoBtn.onClick.AddListener(infoListener);
        getButton.onClick.AddListener(delegate {
            ++BaseProfile.instance.numOpenDice;
            for (int i = 0; i < numCard.Length; i++) {
                // Every card loses one, so a count of 1 becomes 0 and disables the button again at
                // UpdateCards.
                numCard[i] -= 1;
            }
            UpdateCards();
            Checker.instance.SendNumTiles();
            Checker.instance.SendCards(numCard);
			// Sprites are indexed by the new count minus one: after the count rises to 3, index 2
			// is shown.
			tile.sprite = tileBack[BaseProfile.instance.numOpenDice - 1];
            type.sprite = tileType[BaseProfile.instance.numOpenDice - 1];
			controller.gameObject.SetActive(true);
			
			
			controller.Play("Open");
			StartCoroutine(CheckClose());
			DiceScript.canShow = true;
			Main.instance.buttonEvent("UnlockTiles");
        });
    }

	 IEnumerator CheckClose()
	{
		yield return new WaitForSeconds(5f);
		// Closes only if the unlock animation is still active after 5 s.
		if (controller.gameObject.activeSelf)
		{
		controller.Play("Close");
		if (Application.loadedLevelName == "Menu")
		{
			GameObject.Find("SettingsButton").GetComponent<Animator>().Play("Show");
			popup.ClosePanel();
		}
		}
		
		yield break;
	}
	
	public void Close()
	{
		controller.Play("Close");
		if (Application.loadedLevelName == "Menu")
		{
			GameObject.Find("SettingsButton").GetComponent<Animator>().Play("Show");
			popup.ClosePanel();
		}
	}
    public void infoListener() {
        // Adds 50 only once, so repeated taps do not queue it twice.
        if (!DiceCheck.stackDice.Contains(50)) {
            DiceCheck.stackDice.Add(50);
        }
    }

    public void OnOpen(){
        Camera.main.GetComponent<Blur>().enabled = true;
        if(gameObject.activeSelf) {
            numCard = GetNumCards();
            UpdateCards();
        }
    }

    public void OnClose() {
        Camera.main.GetComponent<Blur>().enabled = false;
    }

    public void Show() {
        if(popup == null)
            popup = GetComponent<PopupPanel>();
        popup.OpenPanel(false);
    }
    private int[] GetNumCards() {
        return nCards;
    }

    public void UpdateCards() {
        if (BaseProfile.instance.numOpenDice >= 5) {
            getButton.gameObject.SetActive(false);
        }
        interactable = true;
        // A single empty card makes interactable false. Example: counts {1,1,0,1,1,1,1,1} disable
        // the button and show the lock.
        for (int i = 0; i < cards.Length; i++) {
            cards[i].num.text = "" + numCard[i];
            if (numCard[i] == 0) {
                cards[i].alpha = 0.5f;
                interactable = false;
            } else
                cards[i].alpha = 1f;
        }
        // From 5 open dice on, the get button stays hidden.
        if(BaseProfile.instance.numOpenDice < 5) {
            getButton.interactable = interactable;
            imgLockImg.gameObject.SetActive(!interactable);
		} else
            getButton.gameObject.SetActive(false);
    }
}
