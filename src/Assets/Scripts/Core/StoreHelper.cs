/*
 * Connects the game to the Soomla store. Start subscribes to store events and initialises the
 * store with StoreImplementation's catalogue. Once initialised, it starts the billing service and
 * refreshes item details. OnMarketPurchase records the purchase's extra data, credits the matching
 * pack's amount to cash and shows a success popup. Billing stops when the object is destroyed.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

public class StoreHelper : MonoBehaviour {

	public bool Initialized { get { return SoomlaStore.Initialized; } }

	public void Start(){

		Logger.Log("StoreHelper set listeners;");

		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketItemsRefreshStarted += () => { Logger.Log("OnMarketRepfreshStarted"); };
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketItemsRefreshFailed += (string status) => { Logger.Log("OnMarketItemsRefreshFailed: ", status); };

		SoomlaStore.Initialize(new StoreImplementation());
	}

	void OnDestroy() {
		SoomlaStore.StopIabServiceInBg();
	}

	private void onSoomlaStoreInitialized(){
		Logger.Log("++onSoomlaStoreInitialized");

		SoomlaStore.StartIabServiceInBg();
		// Unsubscribes after the first call so that a later initialisation neither restarts the
		// service nor refreshes again.
		StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;

		// updating market item price and description
		// from Android/iOS markets
		SoomlaStore.RefreshMarketItemsDetails();
	}

	void OnMarketItemsRefreshFinished (List<MarketItem> items) {
		Logger.Log("OnMarketItemsRefreshFinished: ", items);
	}

	public void BuyCash(string ID) {
		SoomlaStore.BuyMarketItem(ID, string.Empty);
	}

	public void OnMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		// Each extra entry is appended as key|value;, so two entries give "a|1;b|2;".
		string bougthData = string.Empty;
		foreach (KeyValuePair<string, string> pair in extra) {
			bougthData += pair.Key+"|"+pair.Value+";";
		}
		Logger.Log("bougthData entries: " + extra.Count);
		GameData.AddBoughtItemInformation(bougthData);

		// An ID matching none of the three packs adds no cash, but the data is still recorded and
		// the popup still shown.
		if (pvi.ID == StoreImplementation.CURRENCY_PACK_SMALL_ID) {
			GameData.Cash += new SafeInt(StoreImplementation.CURRENCY_AMOUNT_PACK_SMALL);
		} else if (pvi.ID == StoreImplementation.CURRENCY_PACK_MEDIUM_ID) {
			GameData.Cash += new SafeInt(StoreImplementation.CURRENCY_AMOUNT_PACK_MEDIUM);
		} else if (pvi.ID == StoreImplementation.CURRENCY_PACK_BIG_ID) {
			GameData.Cash += new SafeInt(StoreImplementation.CURRENCY_AMOUNT_PACK_BIG);
		}
		PopupController.instance.GetPopup<PopupInformation>().Open(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_purchase_successful"));
	}
}
