// Stand-in for the Unity IAP app store (UnityEngine.Purchasing). The store answers unpaid:
// UnityPurchasing.Initialize reports OnInitializeFailed(PurchasingUnavailable), so no purchase is
// ever paid in the program.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown,
    }

    public interface IPurchasingModule { }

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

        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        /// <summary>
        /// Ignores the module it is given, and Initialize below ignores the builder, unlike Unity
        /// IAP, which sets up its stores from both.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: purchasing unavailable");
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }

    public class ProductDefinition
    {
        public readonly string id;

        /// <summary>
        /// Drops the product type, which Unity's ProductDefinition keeps in its type field.
        /// </summary>
        public ProductDefinition(string id, ProductType type) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedTitle = "";
        public string localizedDescription = "";
        public string localizedPriceString = "";
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata = new ProductMetadata();
        /// <summary>
        /// Starts as purchasable with blank metadata, whereas Unity fills both from the store's
        /// product data.
        /// </summary>
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        public readonly Product[] all;

        public ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }
}
