// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers at once and declines every unpaid purchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    /// <summary>
    /// Only Complete exists here, while Unity IAP also has Pending, which keeps a purchase open
    /// until it is confirmed.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        UserCancelled = 4, PaymentDeclined = 5
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; } = true;
        /// <summary>Empty until a purchase is paid.</summary>
        public string transactionID { get; internal set; } = string.Empty;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) =>
            new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>Restored items arrive through ProcessPurchase; the callback reports overall success.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether purchases are paid; only a caller's explicit SetPaidForTests changes it.</summary>
        public static bool PaidForTests { get; private set; }

        /// <summary>Not Unity API: makes the stand-in store accept (true) or decline (false) purchases.</summary>
        public static void SetPaidForTests(bool paid) { PaidForTests = paid; }

        /// <summary>Answers at once with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Unity IAP initializes asynchronously and may call OnInitializeFailed, but this stub
            // always calls OnInitialized before returning.
            var store = new Store(listener, builder.Products.Select(d => new Product(d)).ToArray());
            Console.WriteLine("[UnityIAP] Initialize: " + store.products.all.Length + " products");
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private int transactions;

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                // No store dialog appears: unless SetPaidForTests(true) was called, the purchase
                // fails at once with PaymentDeclined, and the result ProcessPurchase returns is
                // ignored.
                if (!PaidForTests)
                {
                    Console.WriteLine("[UnityIAP] InitiatePurchase " + product.definition.id + ": declined (not paid)");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "STANDIN." + (++transactions);
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                Console.WriteLine("[UnityIAP] InitiatePurchase " + product.definition.id + ": paid, " + product.transactionID);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default(T);

            /// <summary>Delivers again the paid products that are not consumed, as the App Store does.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                var owned = products.all.Where(p => p.hasReceipt && p.definition.type != ProductType.Consumable).ToArray();
                Console.WriteLine("[UnityIAP] RestoreTransactions: " + (owned.Length == 0 ? "nothing to restore" : owned.Length + " restored"));
                foreach (var product in owned) listener.ProcessPurchase(new PurchaseEventArgs(product));
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>Present so the namespace exists; nothing from it is used.</summary>
    public interface IStore { }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    /// <summary>Has no store key, so it refuses every receipt.</summary>
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Console.WriteLine("[UnityIAP] Validate: no key, receipt refused");
            // Validate always throws in this stub, whatever keys the constructor got, while
            // Unity's validator checks the receipt's signature against them.
            throw new IAPSecurityException("No store key: the receipt cannot be validated");
        }
    }
}
