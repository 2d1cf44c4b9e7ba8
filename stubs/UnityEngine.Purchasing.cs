// Stand-in for the engine's purchasing module ProductMetadata (namespace UnityEngine.Purchasing):
// the store's localized price string, title and description of a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }

        public ProductMetadata(string priceString, string title, string description)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
        }
    }
}
