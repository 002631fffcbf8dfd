// Stand-in for Unity IAP billing (UnityEngine.Purchasing): a plain store that answers unpaid.
// Purchases fail and restores answer false, unless a test's own call sets UnityPurchasing.s_Answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The store here answers every call synchronously and gives every product the same fixed price
    /// string, where Unity IAP initialises and purchases asynchronously with prices from the store.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum StoreAnswer { Unpaid, Paid, None }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController Controller, IExtensionProvider Extensions);
        void OnInitializeFailed(InitializationFailureReason Error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs E);
        void OnPurchaseFailed(Product I, PurchaseFailureReason P);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string ProductId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> Callback);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal List<string> m_Ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule Module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string Id, ProductType Type)
        {
            m_Ids.Add(Id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static StoreAnswer s_Answer = StoreAnswer.Unpaid;

        public static void Initialize(IStoreListener Listener, ConfigurationBuilder Builder)
        {
            Store store = new Store { m_Listener = Listener };
            store.products = new ProductCollection { all = Builder.m_Ids.Select(id => new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = "$0.99" } }).ToArray() };
            Listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener m_Listener;
            public ProductCollection products { get; set; }
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void InitiatePurchase(string ProductId)
            {
                Product product = products.all.First(p => p.definition.id == ProductId);
                // The result of ProcessPurchase is ignored, so Pending acts like Complete, whereas
                // Unity IAP keeps a pending purchase and delivers it again later. With
                // StoreAnswer.None neither listener method is called.
                if (s_Answer == StoreAnswer.Paid)
                    m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else if (s_Answer == StoreAnswer.Unpaid)
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void RestoreTransactions(Action<bool> Callback)
            {
                if (s_Answer != StoreAnswer.None)
                    Callback(s_Answer == StoreAnswer.Paid);
            }
        }
    }
}
