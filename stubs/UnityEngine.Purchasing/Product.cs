// Stand-in for Unity IAP's UnityEngine.Purchasing.Product (the store is an outside service).
namespace UnityEngine.Purchasing;

public class Product
{
    internal Product(ProductDefinition definition, ProductMetadata metadata)
    {
        this.definition = definition;
        this.metadata = metadata;
        availableToPurchase = true;
    }

    public ProductDefinition definition { get; private set; }
    public ProductMetadata metadata { get; internal set; }
    public bool availableToPurchase { get; internal set; }
    public string transactionID { get; internal set; }
    public string receipt { get; internal set; }

    public bool hasReceipt
    {
        get { return !string.IsNullOrEmpty(receipt); }
    }
}
