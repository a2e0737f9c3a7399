// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the configured products, each at a fixed price,
// and never takes payment: a purchase fails as declined, unless a test sets StandInStore.Pays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    /// <summary>The test switch: only tests set it, to have the stand-in store take payment.</summary>
    public static class StandInStore
    {
        public static bool Pays;
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Always this fixed string; Unity IAP gives the store's price, in the player's own
        /// currency.
        /// </summary>
        public string localizedPriceString { get { return "$0.99"; } }
    }

    public class Product
    {
        internal Product(string id, ProductType type) { definition = new ProductDefinition(id, type); }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; in Unity IAP it is false for a product the store does not offer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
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
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new Product(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Succeeds on the next frame with the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.ToArray());
            StandInRunner.Defer(() => listener.OnInitialized(store, store));
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection(all); }
            public ProductCollection products { get; private set; }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
            public void InitiatePurchase(Product product)
            {
                StandInRunner.Defer(() =>
                {
                    if (!StandInStore.Pays)
                    {
                        Debug.Log("billing: " + product?.definition.id + " not paid");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    product.hasReceipt = true;
                    // The returned result is ignored; in Unity IAP a Pending result leaves the
                    // transaction open until ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            /// <summary>Gives back the non-consumables bought in this run.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                StandInRunner.Defer(() =>
                {
                    foreach (Product p in products.all.Where(p => p.hasReceipt && p.definition.type == ProductType.NonConsumable))
                        listener.ProcessPurchase(new PurchaseEventArgs(p));
                    callback?.Invoke(true);
                });
            }
        }
    }
}
