// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing and its store (an outside service): every purchase fails unpaid unless a test pays for the next one; with ConfigurationBuilder and the enum values used here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public static class UnityPurchasing
{
    public static bool payNextPurchase;

    /// <summary>
    /// Calls OnInitialized at once and never OnInitializeFailed. Unity IAP reports either one
    /// later, once the store answers.
    /// </summary>
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        Product[] products = builder.m_Products.ConvertAll(definition => new Product(definition, new ProductMetadata())).ToArray();
        listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
    }

    private class StoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            if (paid)
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    private class ExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>() where T : IStoreExtension => new AppleExtensions() is T extension ? extension : default;
    }

    private class AppleExtensions : IAppleExtensions
    {
        /// <summary>
        /// Always reports false; Unity IAP reports whether restoring succeeded.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
    }
}

public interface IPurchasingModule { }

public class StandardPurchasingModule : IPurchasingModule
{
    private static StandardPurchasingModule s_Instance;

    private StandardPurchasingModule() { }

    public static StandardPurchasingModule Instance() => s_Instance ??= new StandardPurchasingModule();
}

public class ConfigurationBuilder
{
    internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

    private ConfigurationBuilder() { }

    /// <summary>
    /// Ignores the modules given; Unity IAP configures stores from them.
    /// </summary>
    public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        ProductDefinition definition = new ProductDefinition(id, type);
        if (!m_Products.Contains(definition))
            m_Products.Add(definition);
        return this;
    }
}

public enum ProductType { Consumable, NonConsumable }

public enum PurchaseProcessingResult { Complete }

public enum PurchaseFailureReason { PaymentDeclined = 5 }

public enum InitializationFailureReason { PurchasingUnavailable }
