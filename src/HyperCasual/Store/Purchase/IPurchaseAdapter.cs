/*
 * Contract for a store purchase backend keyed by Unity product IDs. GetProductInfo answers
 * directly, while loading one or all products, buying and restoring report through success and
 * failure callbacks, and the failure callback carries a PurchaseManager.Error.
 */
using System;

namespace HyperCasual.Store.Purchase
{
    public interface IPurchaseAdapter
    {
        ProductInfo GetProductInfo(string unityProductId);

        void LoadProductInfo(string unityProductId,
            Action<ProductInfo> onSuccess,
            Action<ProductInfo, PurchaseManager.Error> onFailure);

        void LoadProductsInfo(
            Action<ProductInfo[]> onSuccess,
            Action<PurchaseManager.Error> onFailure);

        void Purchase(string unityProductId,
            Action<ProductInfo> onSuccess,
            Action<ProductInfo, PurchaseManager.Error> onFailure);

        void RestorePurchases(Action onSuccess,
            Action<PurchaseManager.Error> onFailure);
    }
}
