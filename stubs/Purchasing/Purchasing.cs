// Stand-in for Unity IAP and the app store (UnityEngine.Purchasing): Initialize reports every product that
// the builder added, priced from catalog.txt (a product missing there is not available to purchase).
// A purchase answers unpaid unless a test's own call to UnityPurchasing.SetPaidForTests set it paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// A product's id in each store.
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) ids[store] = id;
        }

        public string this[string store] => ids[store];

        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
        public IDs storeIDs { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public List<ProductDefinition> products { get; } = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            products.Add(new ProductDefinition { id = id, type = type, storeIDs = storeIDs });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool paid;

        public static void SetPaidForTests(bool paid) => UnityPurchasing.paid = paid;

        /// <summary>
        /// OnInitializeFailed is never called here, even when no product is available; Unity IAP
        /// reports NoProductsAvailable in that case.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var prices = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Purchasing", "catalog.txt"))
                .Select(l => l.Split(' ')).ToDictionary(f => f[0], f => decimal.Parse(f[1], CultureInfo.InvariantCulture));
            var store = new Store(listener, builder.products.Select(d => new Product
            {
                definition = d,
                availableToPurchase = prices.ContainsKey(d.id),
                metadata = new ProductMetadata { localizedPrice = prices.GetValueOrDefault(d.id) }
            }).ToArray());
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = new ProductCollection { all = products };
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product) => Engine.Later(() =>
            {
                Console.WriteLine("[Store] " + product.definition.id + (paid ? ": paid" : ": not paid"));
                // The PurchaseProcessingResult is ignored here, whereas in Unity IAP a Pending
                // result keeps the purchase open until it is confirmed; a failure here is always
                // PaymentDeclined.
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });

            /// <summary>
            /// Returns null for every extension, unlike Unity IAP, which returns the store's
            /// implementation, such as IAppleExtensions.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
