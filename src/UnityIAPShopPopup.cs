/*
 * The shop popup: a buy button and a price label for each bonus pack, in UnityIAPShop.idConsumable
 * order. The static price1 and price2 keep the prices of packs 3 and 2 for the end-game popup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
public class UnityIAPShopPopup : MonoBehaviour
{
	public static string price1 = string.Empty;
	public static string price2 = string.Empty;

	public Button[] buyButtons;
	public Text[] prices;

	private PopupPanel _panel;
	public PopupPanel panel
	{
		get { return _panel != null ? _panel : (_panel = GetComponent<PopupPanel>()); }
	}

	void Start()
	{
		for (int i = 0; i < buyButtons.Length; i++)
		{
			int index = i;
			buyButtons[i].onClick.AddListener(() => { UnityIAPShop.instance.BuyConsumable(index); });
		}
	}

	public void SetPrices(string[] packPrices)
	{
		for (int i = 0; i < prices.Length && i < packPrices.Length; i++)
			prices[i].text = packPrices[i];
		price1 = packPrices[3];
		price2 = packPrices[2];
	}
}
