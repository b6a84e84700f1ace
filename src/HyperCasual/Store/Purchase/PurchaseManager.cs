/*
 * In-app purchases. The store is not here: no product is ever owned.
 */
namespace HyperCasual.Store.Purchase
{
    public class PurchaseManager : SettingsObject<PurchaseManager>
    {
        public bool HasProduct(string unityProductId)
        {
            return false;
        }

        public enum Error
        {
        }
    }
}
