/*
 * Describes the catalogue Soomla loads: one token currency, three market-bought currency packs and
 * one category, with no goods. The pack IDs and amounts are public constants, so StoreHelper can
 * match a purchased item and credit the same amount to GameData.Cash.
 */
using Soomla.Store;
using System.Collections.Generic;

public class StoreImplementation : IStoreAssets {

	public const string CURRENCY_ITEM_ID = "currency_token_id";
	public const string CURRENCY_PACK_SMALL_ID = "currency_pack_small";
	public const string CURRENCY_PACK_MEDIUM_ID = "currency_pack_medium";
	public const string CURRENCY_PACK_BIG_ID = "currency_pack_big";

	public const int CURRENCY_AMOUNT_PACK_SMALL = 10000;
	public const int CURRENCY_AMOUNT_PACK_MEDIUM = 40000;
	public const int CURRENCY_AMOUNT_PACK_BIG = 200000;

	private VirtualCurrency TOKEN_CURRENCY = new VirtualCurrency("Tokens", string.Empty, CURRENCY_ITEM_ID);
	/// <summary>
	/// Each pack uses its own ID as the market product ID and grants its amount of the token
	/// currency. The second PurchaseWithMarket argument, 3, 10 or 50, is its price.
	/// </summary>
	private VirtualCurrencyPack SMALL_CURRENCY_PACK = new VirtualCurrencyPack("small currency pack", string.Empty, CURRENCY_PACK_SMALL_ID, CURRENCY_AMOUNT_PACK_SMALL, CURRENCY_ITEM_ID, new PurchaseWithMarket(CURRENCY_PACK_SMALL_ID, 3));
	private VirtualCurrencyPack MEDIUM_CURRENCY_PACK = new VirtualCurrencyPack("medium currency pack", string.Empty, CURRENCY_PACK_MEDIUM_ID, CURRENCY_AMOUNT_PACK_MEDIUM, CURRENCY_ITEM_ID, new PurchaseWithMarket(CURRENCY_PACK_MEDIUM_ID, 10));
	private VirtualCurrencyPack BIG_CURRENCY_PACK = new VirtualCurrencyPack("big currency pack", string.Empty, CURRENCY_PACK_BIG_ID, CURRENCY_AMOUNT_PACK_BIG, CURRENCY_ITEM_ID, new PurchaseWithMarket(CURRENCY_PACK_BIG_ID, 50));

	/// <summary>
	/// Unlike the other items it is static, so all instances share it. It lists only the currency
	/// ID.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("Stadium", new List<string>(new string[]{CURRENCY_ITEM_ID}));

	public int GetVersion() { return 0; }

	public VirtualCurrency[] GetCurrencies() { 
		return new VirtualCurrency[]{TOKEN_CURRENCY};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{SMALL_CURRENCY_PACK, MEDIUM_CURRENCY_PACK, BIG_CURRENCY_PACK};
	}

	public VirtualGood[] GetGoods() { 
		return new VirtualGood[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
