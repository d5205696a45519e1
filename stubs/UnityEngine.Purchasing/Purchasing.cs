// Stand-in for Unity IAP: a Google Play store where a purchase is unpaid unless a test pays it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }   // never raised: initialisation always succeeds
    public enum PurchaseFailureReason { UserCancelled }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store ids of a product: new IDs() { { id, GooglePlay.Name } }.
    public sealed class IDs : Dictionary<string, string>
    {
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public sealed class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() { return (T)(object)this; }
        public void SetPublicKey(string key) { Debug.Log("iap set public key"); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIds)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public sealed class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }   // null until bought or restored
    }

    public sealed class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        static bool payNext;
        static readonly HashSet<string> owned = new HashSet<string>();
        static int orders;

        // Test only: the next InitiatePurchase is paid.
        public static void TestPayNextPurchase() { payNext = true; }
        // Test only: the account owns this product, so Initialize restores it.
        public static void TestOwn(string productId) { owned.Add(productId); }
        public static void ClearTransactionLog() { Debug.Log("iap clear transaction log"); }
        internal static void HostReset() { payNext = false; owned.Clear(); orders = 0; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            Debug.Log("iap initialized");
            listener.OnInitialized(store, store);
            foreach (Product p in builder.products.all.FindAll(p => owned.Contains(p.definition.id)))
            {
                Debug.Log("iap restore " + p.definition.id);
                Deliver(listener, p);
            }
        }

        // Gives the product a Google Play receipt (Payload is a JSON string of {json, signature}).
        static void Deliver(IStoreListener listener, Product product)
        {
            string order = "GPA.0000-" + (++orders).ToString("D4");
            string json = "{\"orderId\":\"" + order + "\",\"productId\":\"" + product.definition.id
                + "\",\"purchaseToken\":\"token-" + orders + "\"}";
            string payload = "{\"json\":" + Quote(json) + ",\"signature\":\"stub-signature\"}";
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + order + "\",\"Payload\":" + Quote(payload) + "}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        static string Quote(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public T GetExtension<T>() { return (T)(object)this; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("iap purchase " + product.definition.id + (payNext ? ": paid" : ": failed, UserCancelled"));
                if (payNext)
                {
                    payNext = false;
                    Deliver(listener, product);
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("iap restore transactions");
                callback(true);
            }
        }
    }
}
