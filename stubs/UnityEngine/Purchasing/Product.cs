// Stand-in for Unity's engine (UnityEngine.Purchasing): a store product as the billing plug-in reports it.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(string id) { definition = new ProductDefinition(id); }

        public ProductDefinition definition { get; private set; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }

        public string id { get; private set; }
    }
}
