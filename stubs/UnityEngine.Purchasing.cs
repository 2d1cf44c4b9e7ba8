// Stand-in for the engine's purchasing module ProductMetadata (namespace UnityEngine.Purchasing):
// the store's localized price string of a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; }

        public ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }
    }
}
