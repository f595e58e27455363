// Stand-in for Unity IAP 1.x (UnityEngine.Purchasing): initialises with the products added; purchases answer unpaid unless a test sets StandInStore.Paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    // Host-facing switch: set only by a test's own call; the host and the game never set it. EngineHost.Reset() clears it.
    public static class StandInStore
    {
        public static bool Paid;
        static StandInStore() { EngineHost.Resetting += () => Paid = false; }
    }

    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs
    {
        /// <summary>
        /// Stores nothing, so the per-store ids never reach the products, which keep the id given
        /// to AddProduct; Unity IAP maps each store to its own id.
        /// </summary>
        public void Add(string id, params string[] stores) { }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        /// <summary>
        /// Both module arguments are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Prices are stand-ins: $0.99 for the first product, a dollar more for each one after.
            decimal price = products.Count + 0.99m;
            products.Add(new Product(new ProductDefinition(id), new ProductMetadata(price)));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal price) { localizedPrice = price; }
        public decimal localizedPrice { get; }
        public string localizedPriceString => "$" + localizedPrice.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// True for every product; in Unity IAP this flag comes from the store's answer.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        internal Product purchasedProduct { get; }
    }

    public abstract class UnityPurchasing
    {
        // Answers at once: the listener gets OnInitialized (or OnInitializeFailed with no products).
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var store = new Store(listener, new ProductCollection(builder.products.ToArray()));
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            internal Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; }
            public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;
            public void RegisterPurchaseDeferredListener(Action<Product> callback) { }	// no purchase is ever deferred

            public void InitiatePurchase(Product product)
            {
                // Answers within the call, where Unity IAP answers later; the value
                // ProcessPurchase returns is ignored, so no purchase is ever left pending.
                if (StandInStore.Paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
