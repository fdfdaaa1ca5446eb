// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers as for a player who never
// pays. Every purchase ends in OnPurchaseFailed(PaymentDeclined) and a restore succeeds with nothing
// to restore. Only a test may make it pay, through StandInStoreController.TestPays.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored, while Unity IAP uses them to choose the store the builder talks
        /// to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The stand-in store is always reachable: OnInitialized is called at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener, builder.Products);
            listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>The stand-in store: no payment is ever taken.</summary>
    public class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>
        /// Set only by a test: when true, purchases go through (ProcessPurchase) as if paid.
        /// Default false; nothing in the game or host sets it.
        /// </summary>
        public static bool TestPays;

        private readonly IStoreListener _listener;
        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

        internal StandInStoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            foreach (var definition in definitions)
                _products[definition.id] = new Product(definition);
        }

        public void InitiatePurchase(string productId)
        {
            Product product;
            if (!_products.TryGetValue(productId, out product)) {
                _listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)),
                    PurchaseFailureReason.ProductUnavailable);
                return;
            }

            // The listener's answer is dropped: a Pending result is never kept, whereas Unity IAP
            // holds the purchase and delivers it again until it is confirmed.
            if (TestPays)
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>Nothing was ever bought, so the restore succeeds and restores nothing.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
