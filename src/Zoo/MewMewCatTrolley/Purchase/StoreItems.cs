/*
 * Defines the in-app store catalog handed to the purchase library. It holds one virtual currency
 * bought through the market as a pack, a single-use continue good paid for with that currency, and
 * a non-consumable ad-removal item bought directly from the market. The Get methods return these
 * static instances wrapped in arrays, so every call exposes the same objects. A market purchase of
 * the pack grants one currency unit, and one continue good then spends that unit.
 */
using UnityEngine;

using Soomla;
using Soomla.Store;

namespace Zoo.MewMewCatTrolley.Purchase{
	public class StoreItems : IStoreAssets {

		public const string CURRENCY_CONTINUE_NAME = "Continue";
		public const string CURRENCY_CONTINUE_DESCRIPTION = "Continue Game.(Currency)";
		public const string CURRENCY_CONTINUE_ID = "Continue";
		public const string CURRENCY_CONTINUE_PID = "Continue_pack";
		public const string CURRENCY_CONTINUE_PRODUCT_ID = "cat_trolley_continue";

		public static VirtualCurrency CONTINUEITEM_CURRENCY = new VirtualCurrency(
			CURRENCY_CONTINUE_NAME,
			"",
			CURRENCY_CONTINUE_ID
		);

		/// <summary>
		/// Grants 1 unit of the currency whose ID is CURRENCY_CONTINUE_ID for each market purchase
		/// of CURRENCY_CONTINUE_PRODUCT_ID.
		/// </summary>
		public static VirtualCurrencyPack CONTINUEITEM_PACK = new VirtualCurrencyPack(
			CURRENCY_CONTINUE_NAME,
			CURRENCY_CONTINUE_DESCRIPTION,
			CURRENCY_CONTINUE_PID,
			1,
			CURRENCY_CONTINUE_ID,
			new PurchaseWithMarket(CURRENCY_CONTINUE_PRODUCT_ID, 0.99)
		);

		public const string ITEM_CONTINUE_NAME = "Continue";
		public const string ITEM_CONTINUE_DESCRIPTION = "Continue Game.";
		public const string ITEM_CONTINUE_ID = "Continue_virtual";

		/// <summary>
		/// Priced at one unit of the pack's currency, so each purchased pack pays for exactly one
		/// continue.
		/// </summary>
		public static VirtualGood CONTINUE_ITEM = new SingleUseVG(
			ITEM_CONTINUE_NAME,
			ITEM_CONTINUE_DESCRIPTION,
			ITEM_CONTINUE_ID,
			new PurchaseWithVirtualItem(
				CURRENCY_CONTINUE_ID,
				1
			)
		);

		public const string ITEM_ADOFF_NAME = "AdOff";
		public const string ITEM_ADOFF_DESCRIPTION = "Remove Ad.";
		public const string ITEM_ADOFF_ID = "AdOff";//テストモードでは見た目通りのIDで表記
		public const string ITEM_ADOFF_PRODUCT_ID = "cat_trolley_ad_off";

		public static NonConsumableItem AD_OFF = new NonConsumableItem(
			ITEM_ADOFF_NAME,
			ITEM_ADOFF_DESCRIPTION,
			ITEM_ADOFF_ID,
			new PurchaseWithMarket(new MarketItem(ITEM_ADOFF_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 0.99))
		);

		//------サーバーテスト用のが、コードでは使われぬ
		public const string IAB_STATIC_PURCHASED    = "android.test.purchased";          // arbitrarily returns RESULT_OK
		public const string IAB_STATIC_CANCELED     = "android.test.canceled";           // return RESULT_USER_CANCELED
		public const string IAB_STATIC_REFUNDED     = "android.test.refunded";           // returns RESULT_OK, but NOT in the inventory (purchasable over and over
		public const string IAB_STATIC_UNAVAILABLE  = "android.test.item_unavailable";   // specifies "Item Unavailable"
		//------
		
		// The order is important -> if two goods share the same PurchaseType they must appear in the corresponding order in the arrays GetCurrencies() and GetGoods()
		public int GetVersion() {
			return 0;
		}

		public VirtualCurrency[] GetCurrencies() {
			// Each call builds a new array, but it holds the same static instances, so every
			// caller shares those objects.
			return new VirtualCurrency[]{CONTINUEITEM_CURRENCY};
		}
		
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{CONTINUE_ITEM};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{CONTINUEITEM_PACK};
		}
		
		public VirtualCategory[] GetCategories() {
			// No categories are defined, so an empty array is returned rather than null.
			return new VirtualCategory[]{};
		}

		public NonConsumableItem[] GetNonConsumableItems() {
			return new NonConsumableItem[]{AD_OFF};
		}

	}
}
