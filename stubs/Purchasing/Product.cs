// Stands in for UnityEngine.Purchasing's Product, ProductDefinition and ProductMetadata: a store
// product with its id and its price as the store shows it.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        public Product(string id, string localizedPriceString)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(localizedPriceString);
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public override string ToString()
        {
            return definition.id + " " + metadata.localizedPriceString;
        }
    }
}
