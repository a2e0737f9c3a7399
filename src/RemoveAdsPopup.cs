/*
 * Fills the remove-ads popup's price label from the shop's first non-consumable product and lets
 * the player restore purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopup : MonoBehaviour
{
	public UnityIAPShop shop;

	public Text price;

	void Start()
	{
		
	}

	public void OnOpenPanel()
	{
		// Swaps the ruble sign in the localized price for the text "р.".
		price.text = shop.GetNonConsumableData(0).metadata.localizedPriceString.Replace("₽", "р.");
	}

	public void Restore()
	{
		shop.RestorePurchases();
		// Closes the popup only if removeAds is already true when the restore call returns.
		if (BaseProfile.instance.removeAds) {
			GetComponent<PopupPanel>().ClosePanel();
		}
	}

	void Update()
	{

	}
} 
