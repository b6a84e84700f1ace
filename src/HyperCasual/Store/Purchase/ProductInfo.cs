/*
 * What the store tells of one product.
 */
namespace HyperCasual.Store.Purchase
{
    public class ProductInfo
    {
    }
}
