// Stand-in for Unity IAP's UnityEngine.Purchasing enums (the store is an outside service).
namespace UnityEngine.Purchasing;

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
