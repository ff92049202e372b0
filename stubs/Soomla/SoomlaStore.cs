// Stand-in for Soomla Store (Soomla.Store) and the market's billing: the market answers unpaid unless a test says paid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action OnMarketItemsRefreshStarted = delegate { };
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
        public static Action<string> OnMarketItemsRefreshFailed = delegate { };

        static StoreEvents() { UnityEngine.Engine.onReset += Clear; }

        static void Clear()
        {
            OnSoomlaStoreInitialized = delegate { };
            OnMarketPurchase = delegate { };
            OnMarketItemsRefreshStarted = delegate { };
            OnMarketItemsRefreshFinished = delegate { };
            OnMarketItemsRefreshFailed = delegate { };
        }
    }

    public static class StoreInfo
    {
        static readonly Dictionary<string, VirtualItem> m_items = new Dictionary<string, VirtualItem>();
        internal static readonly List<PurchasableVirtualItem> Purchasables = new List<PurchasableVirtualItem>();

        internal static void Fill(IStoreAssets assets)
        {
            Clear();
            foreach (VirtualCurrency currency in assets.GetCurrencies()) m_items[currency.ItemId] = currency;
            var purchasables = new List<PurchasableVirtualItem>(assets.GetCurrencyPacks());
            purchasables.AddRange(assets.GetGoods());
            foreach (PurchasableVirtualItem item in purchasables) { m_items[item.ItemId] = item; Purchasables.Add(item); }
        }

        internal static void Clear() { m_items.Clear(); Purchasables.Clear(); }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (itemId != null && m_items.TryGetValue(itemId, out item)) return item;
            // Throws KeyNotFoundException for an unknown id, where Soomla throws its own
            // VirtualItemNotFoundException.
            throw new KeyNotFoundException("Virtual item not found: " + itemId);
        }
    }

    public static class SoomlaStore
    {
        static bool m_paid;
        static int m_orders;

        static SoomlaStore() { UnityEngine.Engine.onReset += () => { Initialized = false; m_paid = false; m_orders = 0; StoreInfo.Clear(); }; }

        public static bool Initialized { get; private set; }

        /// <summary>Test hook: how the market answers BuyMarketItem (default unpaid; reset by Engine.onReset).</summary>
        public static void SetMarketAnswer(bool paid) { m_paid = paid; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.Fill(storeAssets);
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        /// <summary>
        /// Does nothing here; Soomla starts the Android in-app billing service in the background.
        /// </summary>
        public static void StartIabServiceInBg() { }

        public static void StopIabServiceInBg() { }

        public static void RefreshMarketItemsDetails()
        {
            // No market is queried: the finished list holds the MarketItems as defined locally,
            // with no prices fetched from the market.
            StoreEvents.OnMarketItemsRefreshStarted();
            var items = new List<MarketItem>();
            foreach (PurchasableVirtualItem item in StoreInfo.Purchasables)
                if (item.PurchaseType is PurchaseWithMarket) items.Add(((PurchaseWithMarket)item.PurchaseType).MarketItem);
            StoreEvents.OnMarketItemsRefreshFinished(items);
        }

        public static void BuyMarketItem(string productId, string payload)
        {
            PurchasableVirtualItem bought = StoreInfo.Purchasables.Find(item =>
                item.PurchaseType is PurchaseWithMarket && ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId == productId);
            if (!Initialized || bought == null)
            {
                UnityEngine.Debug.Log("SoomlaStore: no market item " + productId + (Initialized ? "" : " (store not initialized)"));
                return;
            }
            // No market purchase flow opens; the answer comes only from SetMarketAnswer.
            if (!m_paid)
            {
                UnityEngine.Debug.Log("SoomlaStore: the market answered unpaid for " + productId + "; no purchase");
                return;
            }
            var extra = new Dictionary<string, string> { { "orderId", "stand-in-order-" + (++m_orders) }, { "productId", productId } };
            StoreEvents.OnMarketPurchase(bought, payload, extra);
        }
    }
}
