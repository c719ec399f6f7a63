// Stand-ins for the online services the game calls, which are not rebuilt: Unity Analytics (prints the event),
// Unity Ads (supported; ready once initialized; every ad is watched to the end), Unity IAP (a store that
// answers every purchase unpaid; only a test's own call may make it pay) and the social platform that Google
// Play Games plugs into (sign-in succeeds as a local player; scores and achievements are kept and printed).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("[ads] initialized");
        }

        public static bool IsReady(string placementId = null) { return isInitialized; }

        public static void Show() { Debug.Log("[ads] interstitial ad shown"); }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads] " + placementId + " ad watched to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset() { isInitialized = false; }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static IStoreListener listener;
        static Store store;

        public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
        {
            listener = storeListener;
            store = new Store(builder.products);
            listener.OnInitialized(store, store);
        }

        /// <summary>For a test only: the store confirms that the player paid for the product.</summary>
        public static PurchaseProcessingResult ConfirmPaymentForTest(string productId)
        {
            return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = store.products.WithID(productId) });
        }

        internal static void Reset() { listener = null; store = null; }

        sealed class Store : IStoreController, IExtensionProvider
        {
            public Store(ProductCollection products) { this.products = products; }
            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("[store] purchase of " + product.definition.id + " declined: no payment here");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return default; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return "LocalPlayer"; } }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[play games] signed in as " + userName);
                callback(true);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            Debug.Log("[play games] score " + score + " reported to " + board);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Debug.Log("[play games] achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[play games] leaderboards: " + (scores.Count == 0 ? "no score yet" : string.Join(", ", scores.Select(s => s.Key + " best " + s.Value))));
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("[play games] achievements: " + (achievements.Count == 0 ? "none unlocked" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%"))));
        }

        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }
    }
}
