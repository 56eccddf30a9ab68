// Stand-in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder (the store is an outside service).
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public interface IPurchasingModule
{
}

public class StandardPurchasingModule : IPurchasingModule
{
    private static StandardPurchasingModule s_Instance;

    private StandardPurchasingModule()
    {
    }

    public static StandardPurchasingModule Instance()
    {
        if (s_Instance == null)
            s_Instance = new StandardPurchasingModule();
        return s_Instance;
    }
}

public class ConfigurationBuilder
{
    private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

    private ConfigurationBuilder()
    {
    }

    public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
    {
        return new ConfigurationBuilder();
    }

    public HashSet<ProductDefinition> products
    {
        get { return new HashSet<ProductDefinition>(m_Products); }
    }

    internal IList<ProductDefinition> orderedProducts
    {
        get { return m_Products; }
    }

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        ProductDefinition definition = new ProductDefinition(id, type);
        if (!m_Products.Contains(definition))
            m_Products.Add(definition);
        return this;
    }
}
