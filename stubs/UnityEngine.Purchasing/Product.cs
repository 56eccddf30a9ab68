// Stand-in for Unity IAP's Product, ProductCollection, ProductDefinition, ProductMetadata and PurchaseEventArgs (the store is an outside service).
namespace UnityEngine.Purchasing;

public class Product
{
    internal Product(ProductDefinition definition, ProductMetadata metadata)
    {
        this.definition = definition;
        this.metadata = metadata;
    }

    public ProductDefinition definition { get; }
    public ProductMetadata metadata { get; }
    /// <summary>
    /// Always true; Unity IAP takes this from the store.
    /// </summary>
    public bool availableToPurchase => true;
}

public class ProductCollection
{
    internal ProductCollection(Product[] products) => all = products;

    public Product[] all { get; }

    public Product WithID(string id) => System.Array.Find(all, product => product.definition.id == id);
}

public class ProductDefinition
{
    public ProductDefinition(string id, ProductType type)
    {
        this.id = id;
        this.type = type;
    }

    public string id { get; }
    public string storeSpecificId => id;
    public ProductType type { get; }

    public override bool Equals(object obj) => obj is ProductDefinition other && id == other.id;
    public override int GetHashCode() => id == null ? 0 : id.GetHashCode();
}

public class ProductMetadata
{
    /// <summary>
    /// Always empty; Unity IAP fills it from the store.
    /// </summary>
    public string localizedPriceString => string.Empty;
}

public class PurchaseEventArgs
{
    internal PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;

    public Product purchasedProduct { get; }
}
