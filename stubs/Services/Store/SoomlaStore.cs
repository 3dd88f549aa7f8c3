// Stand-in for the store and billing service: balances kept in memory for the run, events sent at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla {
	/// <summary>The market's billing stand-in: a purchase is paid only when a test's own call sets Pays
	/// (nothing in the game or the host does); otherwise it is cancelled.</summary>
	public static class Billing {
		public static bool Pays;
	}
}

namespace Soomla.Store {
	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore {
		internal static Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();
		internal static Dictionary<string, int> Balances = new Dictionary<string, int>();

		/// <summary>Opens the store with the catalogue. Opening it again starts afresh: every balance and
		/// ownership is cleared (Billing.Pays is left as it is).</summary>
		public static void Initialize(IStoreAssets assets) {
			Items.Clear();
			Balances.Clear();
			var all = new List<VirtualItem>();
			all.AddRange(assets.GetCurrencies());
			all.AddRange(assets.GetGoods());
			all.AddRange(assets.GetCurrencyPacks());
			all.AddRange(assets.GetNonConsumableItems());
			foreach (VirtualItem item in all) {
				Items[item.ItemId] = item;
			}
			Debug.Log("Store: opened with " + Items.Count + " items (version " + assets.GetVersion() + ")");
		}

		/// <summary>Reports each owned non-consumable through OnMarketPurchase, then OnRestoreTransactionsFinished(true).</summary>
		public static void RestoreTransactions() {
			foreach (VirtualItem item in new List<VirtualItem>(Items.Values)) {
				if (item is NonConsumableItem && StoreInventory.GetItemBalance(item.ItemId) > 0) {
					Debug.Log("Store: restore reports " + item.ItemId + " owned");
					StoreEvents.OnMarketPurchase((PurchasableVirtualItem)item, "");
				}
			}
			Debug.Log("Store: restore finished");
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory {
		/// <summary>Buys through the item's purchase type: the market asks Billing (unpaid: OnMarketPurchaseCancelled;
		/// paid: OnMarketPurchase), a virtual price is taken from the balance (too little: OnUnexpectedErrorInStore).
		/// A completed purchase ends with OnItemPurchased.</summary>
		public static void BuyItem(string itemId) {
			VirtualItem found;
			SoomlaStore.Items.TryGetValue(itemId ?? "", out found);
			var item = found as PurchasableVirtualItem;
			if (item == null) {
				error("no purchasable item " + itemId);
				return;
			}
			var market = item.PurchaseType as PurchaseWithMarket;
			if (market != null) {
				if (!Billing.Pays) {
					Debug.Log("Store: market purchase of " + market.MarketItem.ProductId + " cancelled (unpaid)");
					StoreEvents.OnMarketPurchaseCancelled(item);
					return;
				}
				Debug.Log("Store: market purchase of " + market.MarketItem.ProductId + " paid");
				give(item);
				StoreEvents.OnMarketPurchase(item, "");
			} else {
				var price = (PurchaseWithVirtualItem)item.PurchaseType;
				if (GetItemBalance(price.TargetItemId) < price.Amount) {
					error("insufficient " + price.TargetItemId + " to buy " + itemId);
					return;
				}
				SoomlaStore.Balances[price.TargetItemId] -= price.Amount;
				Debug.Log("Store: " + itemId + " bought for " + price.Amount + " " + price.TargetItemId);
				give(item);
			}
			StoreEvents.OnItemPurchased(item, "");
		}

		public static int GetItemBalance(string itemId) {
			int balance;
			return SoomlaStore.Balances.TryGetValue(itemId ?? "", out balance) ? balance : 0;
		}

		/// <summary>Uses up an amount of an item (a balance never goes below zero).</summary>
		public static void TakeItem(string itemId, int amount) {
			SoomlaStore.Balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount);
		}

		static void give(PurchasableVirtualItem item) {
			var pack = item as VirtualCurrencyPack;
			if (pack != null) {
				SoomlaStore.Balances[pack.CurrencyItemId] = GetItemBalance(pack.CurrencyItemId) + pack.CurrencyAmount;
			} else if (item is NonConsumableItem) {
				SoomlaStore.Balances[item.ItemId] = 1;
			} else {
				SoomlaStore.Balances[item.ItemId] = GetItemBalance(item.ItemId) + 1;
			}
		}

		static void error(string message) {
			Debug.Log("Store: error: " + message);
			StoreEvents.OnUnexpectedErrorInStore(message);
		}
	}
}
