/*
 * The in-app shop over Unity IAP: five consumable bonus packs and the non-consumable remove-ads.
 * Lives across scenes (the UnityIAP object). Nothing is credited except from a successful purchase
 * callback (ProcessPurchase): a pack goes to the running MajongGame, or else straight into the
 * bonusLeft prefs; remove-ads sets BaseProfile.removeAds. Each step is reported to analytics.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAPShop : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set by the first shop to wake; any later copy destroys its own object in Awake, so static
	/// callers such as the shop popup's buy buttons reach this one.
	/// </summary>
	public static UnityIAPShop instance;

	// Hint, pair, undo and shuffle: +10 each; the last pack: +15 of all four.
	public static string[] idConsumable = { "bonus_hint_10", "bonus_pair_10", "bonus_undo_10", "bonus_shuffle_10", "bonus_all_15" };
	/// <summary>
	/// ProcessPurchase grants remove-ads only for index 0, so any later entry here would be logged
	/// as an unknown product.
	/// </summary>
	public static string[] idNonConsumable = { "remove_ads" };
	/// <summary>
	/// Kept in step with idConsumable: BuyConsumable takes the same index into both arrays, and the
	/// name goes only to analytics.
	/// </summary>
	private static readonly string[] consumableNames = { "Hint x10", "Pair x10", "Undo x10", "Shuffle x10", "All bonuses x15" };

	public UnityIAPShopPopup shopPopup;
	public PopupPanel purchaseProgress;

	private IStoreController controller;
	private IExtensionProvider extensions;

	// The store is initialized and can sell.
	public static bool shopPresent
	{
		get { return instance != null && instance.controller != null; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (shopPopup != null)
			shopPopup.panel.onOpenPanel.AddListener(() => { FenriVo.EventManager.InappShopButtonClick(); });
		if (controller != null)
			return;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in idConsumable)
			builder.AddProduct(id, ProductType.Consumable);
		foreach (string id in idNonConsumable)
			builder.AddProduct(id, ProductType.NonConsumable);
		// Initialization answers later through OnInitialized or OnInitializeFailed; until the
		// first, controller stays null, shopPresent is false and every purchase attempt is
		// reported as failed.
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyConsumable(int index)
	{
		BuyProduct(idConsumable[index], consumableNames[index]);
	}

	public void BuyNonConsumable(int index)
	{
		BuyProduct(idNonConsumable[index], "Remove ads");
	}

	public Product GetNonConsumableData(int index)
	{
		return controller != null ? controller.products.WithID(idNonConsumable[index]) : null;
	}

	// Restored non-consumables come back through ProcessPurchase.
	public void RestorePurchases()
	{
		// Before initialization there is no extension provider, so the restore is reported as
		// failed at once.
		if (extensions == null)
			FenriVo.EventManager.InappPurchaseRestored(false);
		else
			extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => { FenriVo.EventManager.InappPurchaseRestored(result); });
	}

	private void BuyProduct(string id, string name)
	{
		FenriVo.EventManager.InappItemButtonClick(name, id);
		Product product = controller != null ? controller.products.WithID(id) : null;
		// A missing or unavailable product is reported as failed without opening the progress
		// panel, so there is nothing to close.
		if (product == null || !product.availableToPurchase)
		{
			Debug.Log("UnityIAPShop: " + id + " is not available");
			FenriVo.EventManager.InappPurchaseFailed(id);
			return;
		}
		if (purchaseProgress != null)
			purchaseProgress.OpenPanel(false);
		// The outcome arrives through ProcessPurchase or OnPurchaseFailed, and both close the
		// progress panel.
		controller.InitiatePurchase(product);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
		if (shopPopup != null)
			shopPopup.SetPrices(Array.ConvertAll(idConsumable, id =>
			{
				Product p = controller.products.WithID(id);
				// One price per pack in idConsumable order, with the ruble sign shortened; a
				// product the store does not know gives an empty string, so indexes stay aligned
				// for SetPrices.
				return p != null ? p.metadata.localizedPriceString.Replace("₽", "р.") : string.Empty;
			}));
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("UnityIAPShop: initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;
		string id = product.definition.id;
		int pack = Array.IndexOf(idConsumable, id);
		if (Array.IndexOf(idNonConsumable, id) == 0)
			BaseProfile.instance.removeAds = true;
		else if (pack >= 0)
		{
			MajongGame game = Game.instance as MajongGame;
			if (game != null)
				game.ProcessProduct(product);
			else
			{
				// Without a running MajongGame the pack goes into the saved counters, and an unset
				// counter counts as 1: buying pack 1 with nothing saved stores bonusLeft1 = 11,
				// and pack 4 adds 15 to each of bonusLeft0 to bonusLeft3.
				for (int i = 0; i < 4; i++)
					if (pack == i || pack == 4)
						PlayerPrefs.SetInt("bonusLeft" + i, PlayerPrefs.GetInt("bonusLeft" + i, 1) + (pack == 4 ? 15 : 10));
				PlayerPrefs.Save();
			}
		}
		else
			Debug.Log("UnityIAPShop: unknown product " + id);
		FenriVo.EventManager.InappPurchaseCompleted(id);
		CloseProgress();
		// Complete tells Unity IAP the purchase is delivered so it is not sent again; the bonus or
		// flag has already been applied above.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		string id = product != null ? product.definition.id : string.Empty;
		Debug.Log("UnityIAPShop: purchase of " + id + " failed: " + failureReason);
		// A cancel by the user gets its own analytics event; every other reason counts as a
		// failure.
		if (failureReason == PurchaseFailureReason.UserCancelled)
			FenriVo.EventManager.InappPurchaseCancelled(id);
		else
			FenriVo.EventManager.InappPurchaseFailed(id);
		CloseProgress();
	}

	private void CloseProgress()
	{
		if (purchaseProgress != null && purchaseProgress.isShowing)
			purchaseProgress.ClosePanel();
	}
}
