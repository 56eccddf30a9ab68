// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductMetadata (the store is an outside service).
namespace UnityEngine.Purchasing;

public class ProductMetadata
{
    public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
    {
        localizedPriceString = priceString;
        localizedTitle = title;
        localizedDescription = description;
        isoCurrencyCode = currencyCode;
        this.localizedPrice = localizedPrice;
    }

    public string localizedPriceString { get; internal set; }
    public string localizedTitle { get; internal set; }
    public string localizedDescription { get; internal set; }
    public string isoCurrencyCode { get; internal set; }
    public decimal localizedPrice { get; internal set; }
}
