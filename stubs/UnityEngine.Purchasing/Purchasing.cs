// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service. Not a store: Initialize
// reports success with the builder's products, none of them owned; every purchase fails as unpaid.
// Only a test's own call to MarkOwned gives a product a receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing
{
    public enum AppStore { NotSpecified, GooglePlay, AppleAppStore }
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Price texts are always empty and the price is always zero here, where Unity IAP fills
        /// them from the store's product data.
        /// </summary>
        public string localizedPriceString { get { return string.Empty; } }
        public string isoCurrencyCode { get { return string.Empty; } }
        public string localizedTitle { get; internal set; }
        public decimal localizedPrice { get { return 0m; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Every product counts as on sale in this stub, whereas in Unity IAP this depends on what
        /// the store returned for it.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return UnityPurchasing.s_owned.Contains(definition.id); } }
        public string transactionID { get { return hasReceipt ? "owned-" + definition.id : null; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_products = new List<Product>();
        public Product WithID(string id) { return m_products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, AppStore> m_ids = new Dictionary<string, AppStore>();
        public void Add(string id, AppStore store) { m_ids[id] = store; }
        public IEnumerator GetEnumerator() { return m_ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection m_products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            m_products.m_products.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = id },
                metadata = new ProductMetadata { localizedTitle = id }
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static readonly HashSet<string> s_owned = new HashSet<string>();

        /// <summary>For tests only: the store reports a receipt for this product from now on.</summary>
        public static void MarkOwned(string productId) { s_owned.Add(productId); }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("[Store] initialized with " + builder.m_products.m_products.Count + " products");
            // The listener's OnInitialized is called before Initialize returns, whereas Unity IAP
            // reports initialization later, once the store has answered.
            listener.OnInitialized(new Controller(listener, builder.m_products), new Extensions());
        }

        private sealed class Controller : IStoreController
        {
            private readonly IStoreListener m_listener;
            public ProductCollection products { get; }

            public Controller(IStoreListener listener, ProductCollection products) { m_listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[Store] purchase of " + product.definition.id + ": unpaid");
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private sealed class Extensions : IExtensionProvider
        {
            /// <summary>
            /// Every extension, IAppleExtensions included, comes back as null here, where Unity IAP
            /// hands back an extension object whose methods can be called.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}
