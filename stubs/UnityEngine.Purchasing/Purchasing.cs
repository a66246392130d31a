// Stand-in for UnityEngine.Purchasing (Unity IAP): a store that answers unpaid. Initialize answers
// OnInitialized with the builder's products at once; every purchase fails unless a test's own call
// approved that product (tests only: the call is internal); Apple's extensions refuse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>Store-specific product IDs; the stand-in keeps them and sells under the generic ID.</summary>
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, string store) { ids[store] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, new IDs()); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The storeIDs argument is ignored, so storeSpecificId always equals the generic id;
            // Unity IAP takes it from storeIDs for the active store.
            products.Add(new Product(new ProductDefinition { id = id, storeSpecificId = id, type = type }));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// This stays empty, while Unity IAP fills in the localized price from the store.
        /// </summary>
        public string localizedPriceString = "";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// This is fixed at true, while Unity IAP reports false for a product the store does not
        /// offer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> approved = new HashSet<string>();

        /// <summary>
        /// This never calls OnInitializeFailed, which Unity IAP raises when purchasing is
        /// unavailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }

        /// <summary>Tests only: the next purchase of this product is paid.</summary>
        internal static void Approve(string productId) { approved.Add(productId); }

        internal static void Reset() { approved.Clear(); }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public Store(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            /// <summary>
            /// The listener is answered before this returns, while Unity IAP reports the outcome
            /// later, after the store's own purchase flow.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (!approved.Remove(product.definition.id))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                if (product.definition.type != ProductType.Consumable) product.hasReceipt = true;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }
    }
}
