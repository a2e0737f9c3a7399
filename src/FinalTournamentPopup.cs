/*
 * Shows a tournament result for places 1 to 5 and awards random collection cards. In a classic
 * Game scene it only passes the place and score to the shop canvas. Otherwise it records the time,
 * opens the popup, draws cards from a weighted pool, adds them to the collection counts and gives
 * them to the bonus panel. Blur on the main camera is on while the object is enabled, and the
 * Complete button swaps this popup for the gift panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityStandardAssets.ImageEffects;

public class FinalTournamentPopup : MonoBehaviour
{
	public Button complete;
	public Button collection;
	public PopupPanel collectionPopup;
	public NTSound cardSnd;
	public Text ScoreText;
	public Text placeText;
	public PopupPanel Gift;
	public Text Name;
	string str;
	public RectTransform cardsContainer;
	public Image card;
	public Sprite[] cardsImgs;
	bool showCollection;
	
	Vector2 cardSize = new Vector2(230, 355);
	Vector2 startPos = new Vector2(460, -404.5f);
	System.Random rand = new System.Random();
	/// <summary>
	/// Card k appears fewer times as k rises, from eight 1s down to one 8, so taking the first n
	/// entries after a shuffle favours low numbers. The values are 1-based to match the c-1 index.
	/// </summary>
	int[] cardPool = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 2,
		3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 5, 5, 6, 6, 6, 7, 7, 8 };

	PopupPanel popup;
	int row1count, row2count;
	Image tmp;
	int ii;
	int[] mCards;
	public ShopCanvas canvas;


	void Start()
	{
	}

	void OnEnable()
	{
		popup = GetComponent<PopupPanel>();
		// Cleared first so that repeated enables do not stack handlers.
		complete.onClick.RemoveAllListeners();
		complete.onClick.AddListener(() => { popup.ClosePanel(); 
											Gift.OpenPanel(false);
		}); 

		collection.onClick.RemoveAllListeners();
		try
		{
			// Any exception is ignored, such as one caused by no main camera or no Blur component.
			Camera.main.GetComponent<Blur>().enabled = true;
		}
		catch {}
	}

	void OnDisable()
	{
		try
		{
			Camera.main.GetComponent<Blur>().enabled = false;
		}
		catch {}
	}

	void Update()
	{
		
	}

	/// <summary>
	/// The default place of 6 fails the range check, so a call without arguments changes nothing.
	/// </summary>
	public void Show(int place = 6, int intScore = 50000)
	{
		if(popup == null)
			popup = GetComponent<PopupPanel>();

		// A second call while the popup is showing returns early and cannot draw cards again.
		if(popup.isShowing)
			return;
		
		if(place > 5 || place < 1)
		{
			return;
		}

		// Tournament levels above 10 hide the title text.
		if(BaseProfile.instance.IdTournamentLvl > 10)
		{
			Name.gameObject.SetActive(false);
		}
		else
		{
			Name.text = Localization.GetText("StartTournament") + " " + Localization.GetText("blitzLevel" + BaseProfile.instance.IdTournamentLvl);
		}

		ScoreText.text = Localization.GetText("curscore") + ": " + intScore;
		placeText.text = place.ToString();

		if(collectionPopup.isShowing)
			collectionPopup.ClosePanel();

		if(SceneManager.GetActiveScene().name == "Game" && BaseProfile.instance.isClassic){
			canvas.show= true;
			canvas.place = place;
			canvas.score = intScore;
		
		} else {
			BaseProfile.instance.date = DateTime.Now;
			Checker.instance.SendAlreadyEntry();
			// Instantiate appends "Clone" to copies, so only copies made earlier are destroyed and
			// template children stay.
			for(int i = 0; i < cardsContainer.transform.childCount; i++)
			{
				if(cardsContainer.transform.GetChild(i).name.Contains("Clone"))
					Destroy(cardsContainer.transform.GetChild(i).gameObject);
			}

			popup.OpenPanel(false);

			mCards = GetCards(place);
			if(mCards.Length == 0)
				return;
			ii = 0;
			foreach(int c in mCards)
			{
				// A drawn 3 increments nCards[2], and each duplicate in the draw counts
				// separately.
				CollectionPopup.nCards[c-1] ++;
			}
			
			PopUpController.inst.BonusPanel.Show(mCards);
			Checker.instance.SendCards(CollectionPopup.nCards);
		}
	}

	private int numCards;
	private int[] cards;

	/// <summary>
	/// Up to four cards in a row are centred in equal slots, so a width of 920 with 3 cards gives x
	/// of 153.3, 460 and 766.7. More than four cards spread evenly between half a card in from each
	/// edge. With no second row, startPos.y is used; otherwise row one sits half a card below the
	/// top and row two half a card above the bottom.
	/// </summary>
	Vector3 GetCardPos(int n)
	{
		Vector3 pos = Vector3.zero;
		if(n < row1count)
		{
			if(row1count <= 4)
				pos.Set(cardsContainer.rect.width / row1count * n + cardsContainer.rect.width / row1count * 0.5f, row2count == 0 ? startPos.y : -cardSize.y * 0.5f, 0);
			else
				pos.Set((cardsContainer.rect.width - cardSize.x) / (row1count - 1) * n + cardSize.x * 0.5f, row2count == 0 ? startPos.y : -cardSize.y * 0.5f, 0);
		}
		else
		{
			if(row2count <= 4)
				pos.Set(cardsContainer.rect.width / row2count * (n - row1count) + cardsContainer.rect.width / row2count * 0.5f, row2count == 0 ? startPos.y : -cardsContainer.rect.height + cardSize.y * 0.5f, 0);
			else
				pos.Set((cardsContainer.rect.width - cardSize.x) / (row2count - 1) * (n - row1count) + cardSize.x * 0.5f, row2count == 0 ? startPos.y : -cardsContainer.rect.height + cardSize.y * 0.5f, 0);
		}

		return pos;
	}

	int rand1, rand2, temp;
	/// <summary>
	/// The upper bound of Next is exclusive: place 1 gives 10–15 cards, 2 gives 8–9, 3 gives 6–7, 4
	/// gives 4–5 and 5 gives 1–3. At most 15 cards fit within the 36-entry pool.
	/// </summary>
	int[] GetCards(int place)
	{
		
		// The pool is shuffled in place and keeps its order between calls.
		Shuffle(cardPool);
		switch(place)
		{
		case 1:
			numCards = rand.Next(10, 16);
			break;
		case 2:
			numCards = rand.Next(8, 10);
			break;
		case 3:
			numCards = rand.Next(6, 8);
			break;
		case 4:
			numCards = rand.Next(4, 6);
			break;
		case 5:
			numCards = rand.Next(1, 4);
			break;
		default:
			numCards = 0;
			break;
		}
		
		cards = new int[numCards];
		for(int i = 0; i < numCards; i++)
		{
			cards[i] = cardPool[i];
		}
		
		Main.instance.customEvent("FinalTournament", "NumCards", numCards.ToString());
		
		return cards;
	}

	void OnLevelWasLoaded(int level)
	{
		if(SceneManager.GetActiveScene().name == "Blitz" && showCollection)
		{
			// Opens after a 0.1 second delay, through Invoke by method name.
			collectionPopup.Invoke("InvokeOpenPanel", 0.1f);
			showCollection = false;
		}
	}

	/// <summary>
	/// Makes length² random swaps, 36×36 = 1296 here, and a swap may pair a slot with itself.
	/// </summary>
	void Shuffle(int[] pool)
	{
		for(int i = 0; i < pool.Length; i++)
		{
			for(int j = 0; j < pool.Length; j++)
			{
				rand1 = rand.Next(0, pool.Length);
				rand2 = rand.Next(0, pool.Length);
				temp = pool[rand1];
				pool[rand1] = pool[rand2];
				pool[rand2] = temp;
			}
		}
	}
}
