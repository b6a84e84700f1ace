/*
 * One purchase or restore that the platform service reports back, and the products offered to it.
 */
using System.Collections.Generic;
using Gravity.ColorRoad;

namespace Gravity.Platform
{
    public class PurchaseArgs
    {
        public string productID;
    }

    public class ProductDataCollection
    {
        private readonly Dictionary<string, ProductData> products = new Dictionary<string, ProductData>();

        public void AddProductData(ProductData product)
        {
            products[product.productID] = product;
        }
    }
}
