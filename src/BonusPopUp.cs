/*
 * Shows a popup of awarded cards and flies them into the collection button. Show reuses cloneObj
 * as the first card and instantiates one copy per extra card id. click runs from the button, or on
 * its own after 2 s while the button is interactable. It scatters the cards, then moves and
 * shrinks them toward EndPos while Update spins them, and closes the panel. OnClosePanel destroys
 * the copies and resets the template, so cloneObj stays at index 0 between shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BonusPopUp : MonoBehaviour {

	void Start () {
		ClickToGet.onClick.AddListener(click);
	}
	
	private List<GameObject> cardsObj=new List<GameObject>();
	private List<Sprite> cardsSprite=new List<Sprite>();
	[Range(0,10)]
	public float timerTween;
	public Vector2 pos;
	private Vector2 EndPos;
	public GameObject cloneObj;
	public GameObject parentObj;
	private Transform prevObjTransform;
	public Button ClickToGet;
	private List<int> speed=new List<int>();
	private float count;

	public void Show(int[] mCards)
	{
		ClickToGet.interactable=true;
		 // Leftovers from an earlier show are cleared first so the new cards start from the
		 // template alone.
		 if(cardsObj.Count!=0)
		{
			OnClosePanel();
		}
		
		// In Menu and Blitz the cards fly to the collection button; elsewhere they fly to a far
		// off-screen point.
		if(Application.loadedLevelName=="Menu" || Application.loadedLevelName=="Blitz")
			EndPos=GameObject.Find("CollectionButton").transform.localPosition;
		else
			EndPos=new Vector2(1000f, 1000f);
		prevObjTransform=parentObj.transform;
		
		// The template is added only if it is not already the single entry left by OnClosePanel.
		if(cardsObj.Count!=1)
		cardsObj.Add(cloneObj);
		cardsSprite.Clear();
		foreach(var i in mCards)
		{
			// Card ids are 1-based: id 3 takes the sprite of collection card index 2.
			cardsSprite.Add(PopUpController.inst.CollectionPanel.cards[i-1].GetComponent<Image>().sprite);
		}
		cloneObj.GetComponent<Image>().sprite=cardsSprite[0];
		
		for(int i=1; i<mCards.Length; i++)
		{
			GameObject obj=Instantiate(cloneObj);
			cardsObj.Add(obj);
			obj.transform.SetParent(parentObj.transform,false);
			obj.GetComponent<Image>().sprite=cardsSprite[i];
			prevObjTransform=obj.transform;
		}
	}
	public void click()
	{
		ClickToGet.interactable=false;
		count=0;
		StartCoroutine(cardsToCollectionAnim());
	}

	public void OnClosePanel()
	{
		enableRotate=false;
		// Walks backward so removing an entry does not shift entries still to visit; index 0 is
		// the template, reset rather than destroyed.
		for(int i=cardsObj.Count-1; i>-1; i--)
		{
			if(i!=0)
			{
				Destroy(cardsObj[i]);
				cardsObj.Remove(cardsObj[i]);
			}
			else{
				cloneObj.transform.localScale=Vector3.one;
				cloneObj.GetComponent<RectTransform>().anchoredPosition=Vector2.zero;
				cloneObj.transform.rotation=new Quaternion(0,0,0,0);
			}

		}
	}
	bool enableRotate;
	public IEnumerator cardsToCollectionAnim()
	{
		for(int i=0; i<cardsObj.Count; i++)
		{
			// Each card first scatters to a random point within 200 units of the anchor on each
			// axis.
			float x=UnityEngine.Random.Range(-200,200);
			float y=UnityEngine.Random.Range(-200,200);
			Vector2 thisPos=new Vector2(x,y);
			LeanTween.move(cardsObj[i].GetComponent<RectTransform>(), thisPos, timerTween);
		}
		
		yield return new WaitForSeconds(timerTween);
		enableRotate=true;
		
		foreach(var card in cardsObj)
		{
			// One rotation speed per card, in degrees per second, with a random sign; Update reads
			// speed by the same index as cardsObj.
			int rand=UnityEngine.Random.Range(0,2);
			if(rand!=0)
				speed.Add(UnityEngine.Random.Range(100,200));
			else
			speed.Add(UnityEngine.Random.Range(-100,-200));
			LeanTween.move(card.GetComponent<RectTransform>(), EndPos, timerTween);
			LeanTween.scale(card.GetComponent<RectTransform>(), Vector3.zero, timerTween);
		}
		yield return new WaitForSeconds(timerTween);

		if(GameObject.Find("CollectionButton")!=null)
		{
			GameObject collection=GameObject.Find("CollectionButton");
			collection.GetComponent<Animator>().Play("CardsInCollection");
		}
		GetComponent<PopupPanel>().ClosePanel();

	}
	void Update () {
		if(ClickToGet.interactable)
		{
			// The auto-click count uses scaled time; the spin below uses unscaled time, so it
			// keeps turning when the game is paused.
			count+=Time.deltaTime;
			if(count>2f)
			{
				click();
			}
		}
		if(enableRotate)
		{
			for(int i=0; i<cardsObj.Count; i++)
			{
				cardsObj[i].transform.Rotate(0f,0f,Time.unscaledDeltaTime*speed[i]);
			}
		}
		
	}
}
