// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing and its store (an outside service): every purchase fails unpaid unless a test pays for the next one.
using System;

namespace UnityEngine.Purchasing;

public static class UnityPurchasing
{
    public static bool payNextPurchase;

    private static int s_TransactionCount;

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        var definitions = builder.orderedProducts;
        Product[] products = new Product[definitions.Count];
        for (int i = 0; i < products.Length; i++)
            products[i] = new Product(definitions[i], new ProductMetadata(string.Empty, string.Empty, string.Empty, string.Empty, 0m));

        listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
    }

    private class StoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;
        private readonly ProductCollection m_Products;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            m_Products = products;
        }

        public ProductCollection products
        {
            get { return m_Products; }
        }

        public void InitiatePurchase(string productId)
        {
            Product product = m_Products.WithID(productId);
            if (product == null)
            {
                Debug.Log("Unity IAP: unknown product " + productId);
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;

            if (!paid)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            s_TransactionCount++;
            product.transactionID = "transaction-" + s_TransactionCount;
            product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\"}";
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    private class ExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            object extension = new AppleExtensions();
            if (extension is T)
                return (T)extension;
            return default(T);
        }
    }

    private class AppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }
    }
}
