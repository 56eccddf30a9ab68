// Stand-in for Unity IAP's IStoreListener, IStoreController and store extension interfaces (the store is an outside service).
using System;

namespace UnityEngine.Purchasing;

public interface IStoreListener
{
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product i, PurchaseFailureReason p);
}

/// <summary>
/// Lacks Unity IAP's ConfirmPendingPurchase.
/// </summary>
public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
}

public interface IStoreExtension { }

public interface IExtensionProvider
{
    T GetExtension<T>() where T : IStoreExtension;
}

public interface IAppleExtensions : IStoreExtension
{
    void RestoreTransactions(Action<bool> callback);
}
