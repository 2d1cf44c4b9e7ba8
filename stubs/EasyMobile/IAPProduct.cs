// Stand-in for the EasyMobile plug-in's IAPProduct: one product of the store catalogue
// (src/Resources/StoreCatalogue.json).
namespace EasyMobile
{
    public class IAPProduct
    {
        public string Name { get; }
        public string Id { get; }
        public string Price { get; }
        public string Description { get; }

        internal IAPProduct(string name, string id, string price, string description)
        {
            Name = name;
            Id = id;
            Price = price;
            Description = description;
        }
    }
}
