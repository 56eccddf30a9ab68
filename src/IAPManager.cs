using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton that registers the configured product IDs with Unity IAP and turns processed purchases
/// into game rewards. The store controller, the extensions and the product cache are static, so
/// they outlive any one instance.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener {

    #region Inspector

    // Consumables
    [Header("Consumables")]
    public string vialsPack1;
    public string vialsPack2;
    public string vialsPack3;

    // Non-Consumables
    [Header("Non-Consumables")]
    public string noAdsID = string.Empty;
    public string allWorldsID = string.Empty;
    public string allHeroesID = string.Empty;
    public string allStuffID = string.Empty;
    #endregion Inspector

    #region API

    // Occurs when the process of purchasing is entirely done, so all providers
    // are succesfully initilalized, and every product
    // data from the store has finished
    public static System.Action OnInitializationFinished;
    public static System.Action<Product> OnProductPurchased;
    #endregion API


    #region Private Members
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static Dictionary<string, Product> productsCache = new Dictionary<string, Product>();
    #endregion Private Members
    
    public IAPManager() { }

    #region Private Properties
    /// <summary>
    /// Builds a fresh array on every read, so the IDs set in the inspector at the time of the read
    /// are the ones registered with the builder.
    /// </summary>
    private string[] consumables {
        get { return new string[] { vialsPack1, vialsPack2, vialsPack3 }; }
    }

    private string[] nonConsumables {
        get { return new string[] { noAdsID, allWorldsID, allHeroesID, allStuffID }; }
    }
    #endregion Private Properties

    /// <summary>
    /// Only the instance held by the singleton touches the shared store state. When a controller
    /// already exists from an earlier instance, products are re-read from it instead of
    /// initializing the store again.
    /// </summary>
    protected override void Awake() {
        // the store state is static, so it is shared between all IAPManager instances
        if (self == this) {
            if (m_StoreController == null) {
                // if it's the first time the store controller is realized, we initialize
                // purchasing, products are cached once it has finished
                InitializePurchasing();
            }
            else {
                // otherwise we initialize our dictionary from the provider
                CacheProducts(m_StoreController.products.all);
            }
        }
    }

    // Applies the configuration for Consumable IDs to
    // grant store deffinitions of products per platform
    // Would ask it to Google or Apple that there are products
    // with this specific ID I have
    // This has to be done prior to initialization of the store providers
    // https://docs.unity3d.com/Manual/UnityIAPPurchasingAPI.html

    private void AddConsumables(ConfigurationBuilder builder) {
        foreach (string productID in consumables) {
            builder.AddProduct(productID, ProductType.Consumable);
        }
    }

    private void AddNonConsumables(ConfigurationBuilder builder) {
        foreach (string productID in nonConsumables) {
            builder.AddProduct(productID, ProductType.NonConsumable);
        }
    }

    public void InitializePurchasing() {
        // Only run initialization if not yet initialised.
        // Duplicated calls should be ignored.
        if (IsInitialized()) {
            // Already set up.
            return;
        }

        // Create empty builder that holds information of all my products
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(
            StandardPurchasingModule.Instance()
        );
        AddConsumables(builder);
        AddNonConsumables(builder);
        // Initialization is asynchronous. The result arrives through OnInitialized or
        // OnInitializeFailed, and IsInitialized stays false until OnInitialized has run.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        // Check that initialise has been called on both the store controller.
        // and the extensions.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The purchase outcome arrives later in ProcessPurchase or OnPurchaseFailed, not in this
    /// method.
    /// </summary>
    private void BuyProductID(string productID) {
        // Tells me if all stores are enabled to be used
        if (IsInitialized()) {
            // gets product from my store
            Product product = m_StoreController.products.WithID(productID);
            if (product != null && product.availableToPurchase) {
                DebugUtility.LogWithBrackets("[INFO] Purchasing product asychronously: " + productID);
                // awaits asychroneously until the product is bought
                m_StoreController.InitiatePurchase(product);
            }
            else {
                DebugUtility.LogWithBrackets(
                    "[ERROR] could not buy product='" + productID + "' Product not found or not avialable for purchase!"
                );
            }
        }
        else {
            // This starts initialization but does not queue the purchase, so the caller has to
            // request it again once initialization has finished.
            InitializePurchasing();
            DebugUtility.LogWithBrackets("[ERROR] could not buy product='" + productID + "' NOT INITIALIZED!");
        }
    }

    // Restore purchases
    // For non-comsumables, PREVIOUSLY PURCHASED
    // It's not the same as consumables, you only can buy that in the past once

    // Restore purchases previously made by this customer.
    // This is iOS and tvOS external behavior, no restore on Android
    // You should hook a button up to this function so users can
    // restore thier previous purchases.
    //
    // Notice that the IAP extension provider will attempt to retrieve
    // restored transactions from the Store.Any restored transactions are sent to
    // your IStoreListener.ProcessPurchase method which you implemented earlier
    public static void RestorePurchases() {
        // As with buying, the restore is dropped rather than retried when the store is not ready
        // yet.
        if (!self.IsInitialized()) {
            DebugUtility.LogWithBrackets("[ERROR] could not RestorePurchases NOT INITIALIZED!");
            // tries to initialize it
            self.InitializePurchasing();
            return;
        }

        // Restoring is only attempted on iPhone and macOS players. Every other platform only logs
        // a warning.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            DebugUtility.LogWithBrackets("[Info] RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases.
            // Expect a confirmation response in the Action<bool> below,
            // and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((bool result) => {
                // The first phase of restoration. If no more responses are received
                // ProcessPurchase is not going to be executed if there are no previously
                // purchased products to restore.
                DebugUtility.LogWithBrackets(
                    "[INFO] RestorePurchases continuing: " + result
                    + ". If no further messages, no purchases available to restore."
                );
            });
        }
        else {
            DebugUtility.LogWithBrackets(
                "[WARN] RestorePurchases FAIL. Not supported on this platform. Current = " +
                Application.platform
            );
        }
    }

    private void CheckConsumablesDefinitions(PurchaseEventArgs purchaseArgs) {
        string productID = purchaseArgs.purchasedProduct.definition.id;
        // The else-if chain grants at most one pack per purchase, and an ID that matches none of
        // the fields grants nothing here.
        if (productID == vialsPack1) {
            GameManager.AddVialsPack1();
        }
        else if (productID == vialsPack2) {
            GameManager.AddVialsPack2();
        }
        else if (productID == vialsPack3) {
            GameManager.AddVialsPack3();
        }
    }

    private void CheckNonConsumablesDefinitions(PurchaseEventArgs purchaseArgs) {
        string productID = purchaseArgs.purchasedProduct.definition.id;
        if (productID == noAdsID) {
            GameManager.UnlockNoAds();
        }
        else if (productID == allWorldsID) {
            GameManager.UnlockAllWorlds();
        }
        else if (productID == allHeroesID) {
            GameManager.UnlockAllHeroes();
        }
        else if (productID == allStuffID) {
            GameManager.UnlockAllStuff();
        }

        // This is raised for every processed purchase, consumable or not, after any unlock has
        // been applied, because this method runs for all purchases.
        if (OnProductPurchased != null)
            OnProductPurchased(purchaseArgs.purchasedProduct);
    }

    /// <summary>
    /// The cache is only filled while it is empty, so a later call, such as one from a new
    /// instance's Awake, keeps the first set of products. Two products with the same ID would make
    /// Add throw.
    /// </summary>
    private void CacheProducts(Product[] products) {
        if (productsCache.Count == 0) {
            foreach (Product product in products) {
                productsCache.Add(product.definition.id, product);
            }
        }
    }

    public static string GetProductLocalizedPriceString(string productID) {
        Product product = null;
        if (productsCache.TryGetValue(productID, out product)) {
            return product.metadata.localizedPriceString;
        }
        // Returned before initialization has cached the products, and for IDs the store did not
        // return.
        return "???";
    }

    // This method should be called when the store providers have finished
    // there initialization process
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        DebugUtility.LogWithBrackets("[INFO] OnInitialized: SUCCESSFULL");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Both fields must be set before IsInitialized reports true.
        m_StoreExtensionProvider = extensions;

        // Prices can only be read through GetProductLocalizedPriceString after this cache is
        // filled.
        CacheProducts(controller.products.all);

        if (OnInitializationFinished != null)
            OnInitializationFinished();
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        DebugUtility.LogWithBrackets("[ERROR] OnInitialized: FAILED:\n" + error);
    }

    // This method is called by the framework when the product is purchased
    // If the transaction is done correctly with the store, the state here 
    // has to be handled consistently
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // This runs for new purchases and for restored ones, and both checks always run. Returning
        // Complete tells Unity IAP the transaction is finished and will not be delivered again, so
        // rewards must be granted within this call.
        DebugUtility.LogWithBrackets("[INFO] ProcessPurchase: productID=" + args.purchasedProduct.definition.id);

        // Test whether we buy a consumable
        CheckConsumablesDefinitions(args);

        // Test whether we buy a non-consumable
        CheckNonConsumablesDefinitions(args);

        // informs Unity IAP that the processing is complete
        return PurchaseProcessingResult.Complete;

    }

    // This method is called when the transaction with the google or apple store
    // has failed
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        DebugUtility.LogWithBrackets(string.Format(
            "[ERROR] OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason
        ));
    }

    /// <summary>
    /// The static Buy methods use the inspector IDs of the singleton instance.
    /// </summary>
    public static void BuyAllWorlds() {
        self.BuyProductID(self.allWorldsID);
    }

    public static void BuyNoAds() {
        self.BuyProductID(self.noAdsID);
    }

    public static void BuyAllHeroes() {
        self.BuyProductID(self.allHeroesID);
    }

    public static void BuyAllStuff() {
        self.BuyProductID(self.allStuffID);
    }

    public static void BuyVialsPack1() {
        self.BuyProductID(self.vialsPack1);
    }

    public static void BuyVialsPack2() {
        self.BuyProductID(self.vialsPack2);
    }

    public static void BuyVialsPack3() {
        self.BuyProductID(self.vialsPack3);
    }
}
