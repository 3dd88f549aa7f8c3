using UnityEngine;
using Soomla.Store;
using Zoo.MewMewCatTrolley.Purchase;

/// <summary>
/// アプリ内課金の窓口。広告除去とコンティニューの購入、購入の復元
/// </summary>
public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager> {

	//他のシーンに移っても消されないように
	void Awake () {
		// As in AdManager, a duplicate removes only this component, so the store is opened once.
		if (this != SingletonMonoBehaviour<PurchaseManager>.Instance) {
			Destroy (this);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		// Handlers go on before the store opens, so no report is missed. They stay on the store's
		// events after this manager is gone, so each one first checks that it still exists.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

		SoomlaStore.Initialize (new StoreItems ());
	}

	// 広告除去の購入
	public void BuyAdOff() {
		Debug.Log ("BuyAdOff");
		StoreInventory.BuyItem (StoreItems.ITEM_ADOFF_ID);
	}

	// 購入の復元
	public void Restore() {
		Debug.Log ("Restore");
		SoomlaStore.RestoreTransactions ();
	}

	/// <summary>
	/// Buys one unit of the Continue currency through the market; once paid, it is spent on the
	/// single-use Continue good (see onMarketPurchase).
	/// </summary>
	public void BuyContinue() {
		Debug.Log ("BuyContinue");
		StoreInventory.BuyItem (StoreItems.CURRENCY_CONTINUE_PID);
	}

	void onMarketPurchase(PurchasableVirtualItem pvi, string payload) {
		if (this == null) {
			return;
		}
		Debug.Log ("onMarketPurchase:" + pvi.ItemId);

		if (pvi.ItemId == StoreItems.ITEM_ADOFF_ID) {
			// 広告除去
			SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd = true;
			SingletonMonoBehaviour<AdManager>.Instance.RemoveAd ();

			TitlePanel titlePanel = findTitlePanel ();
			if (titlePanel != null) {
				titlePanel.ResetDispOptionPanel ();
				titlePanel.ShowRemoveAdPanel (false);
			}
		} else if (pvi.ItemId == StoreItems.CURRENCY_CONTINUE_PID) {
			// 買った通貨でコンティニューアイテムを購入
			StoreInventory.BuyItem (StoreItems.ITEM_CONTINUE_ID);
		}
	}

	void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		if (this == null) {
			return;
		}
		if (pvi.ItemId != StoreItems.ITEM_CONTINUE_ID) {
			return;
		}
		Debug.Log ("onItemPurchased:" + pvi.ItemId);

		// コンティニューアイテムを使ってコンティニュー準備画面へ
		StoreInventory.TakeItem (StoreItems.ITEM_CONTINUE_ID, 1);

		GameObject go = GameObject.Find ("GamePlayGui");
		if (go != null) {
			GameGuiEventHandler gameGui = go.GetComponent<GameGuiEventHandler> ();
			gameGui.ShowContinuePanel (false);
			gameGui.ShowContinuePreparePanel (true);
		}
	}

	void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		if (this == null) {
			return;
		}
		Debug.Log ("onMarketPurchaseCancelled:" + pvi.ItemId);
		unlockPurchaseBtns ();
	}

	void onUnexpectedErrorInStore(string message) {
		if (this == null) {
			return;
		}
		Debug.Log ("onUnexpectedErrorInStore:" + message);
		unlockPurchaseBtns ();
	}

	/// <summary>
	/// An owned AdOff has already been reported through onMarketPurchase; otherwise the buttons
	/// unlock again.
	/// </summary>
	void onRestoreTransactionsFinished(bool success) {
		if (this == null) {
			return;
		}
		Debug.Log ("onRestoreTransactionsFinished:" + success);
		if (!success || StoreInventory.GetItemBalance (StoreItems.ITEM_ADOFF_ID) <= 0) {
			unlockPurchaseBtns ();
		}
	}

	/// <summary>
	/// Unlocks whichever purchase buttons the current scene has: the remove-ad panel's on the
	/// title, the continue panel's in the game.
	/// </summary>
	void unlockPurchaseBtns() {
		TitlePanel titlePanel = findTitlePanel ();
		if (titlePanel != null) {
			titlePanel.ResetDispRemoveAdPanel ();
		}

		GameObject go = GameObject.Find ("GamePlayGui");
		if (go != null) {
			Transform continuePanel = go.transform.FindChild ("ContinuePanel");
			if (continuePanel != null) {
				continuePanel.GetComponent<ContinuePanel> ().SetInteractiveBuyBtn (true);
			}
		}
	}

	TitlePanel findTitlePanel() {
		GameObject go = GameObject.Find ("TitleMenuPanel");
		if (go == null) {
			return null;
		}
		return go.GetComponent<TitlePanel> ();
	}
}
