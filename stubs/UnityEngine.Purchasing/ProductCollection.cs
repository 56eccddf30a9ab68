// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductCollection (the store is an outside service).
namespace UnityEngine.Purchasing;

public class ProductCollection
{
    private readonly Product[] m_Products;

    internal ProductCollection(Product[] products)
    {
        m_Products = products;
    }

    public Product[] all
    {
        get { return m_Products; }
    }

    public Product WithID(string id)
    {
        foreach (Product product in m_Products)
        {
            if (product.definition.id == id)
                return product;
        }
        return null;
    }

    public Product WithStoreSpecificID(string id)
    {
        foreach (Product product in m_Products)
        {
            if (product.definition.storeSpecificId == id)
                return product;
        }
        return null;
    }
}
