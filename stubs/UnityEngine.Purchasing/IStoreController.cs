// Stand-in for Unity IAP's UnityEngine.Purchasing.IStoreController (the store is an outside service).
namespace UnityEngine.Purchasing;

public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
    void InitiatePurchase(string productId);
}
