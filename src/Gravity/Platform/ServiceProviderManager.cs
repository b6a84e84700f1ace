/*
 * The game's side of the platform service: it hands the products to the platform's provider on
 * Init and turns the provider's callbacks into events. No platform provider is on this machine, so
 * nothing is ever bought, and ExitGame asks the game to show its own exit prompt.
 */
using System;

namespace Gravity.Platform
{
    public class ServiceProviderManager : IServiceProviderListener
    {
        private static ServiceProviderManager instance;

        public static ServiceProviderManager Instance
        {
            get { return instance ?? (instance = new ServiceProviderManager()); }
        }

        private readonly ProductDataCollection products = new ProductDataCollection();

        /// <summary>
        /// The platform's provider; null where the platform has none.
        /// </summary>
        public IServiceProvider Provider { get; set; }

        public ProductDataCollection Products { get { return products; } }

        public event Action<PurchaseArgs> PurchaseSucceeded;
        public event Action<PurchaseArgs, string> PurchaseFailed;
        public event Action<PurchaseArgs> RestoreProductItem;
        public event Action<bool> OnGameExitComplete;
        public event Action OnShowGameExitComplete;

        public void Init()
        {
            if (Provider != null)
            {
                Provider.Setup(this, products);
            }
        }

        public void ExitGame()
        {
            if (Provider != null)
            {
                Provider.ExitGame();
            }
            else
            {
                OnShowGameExit();
            }
        }

        #region IServiceProviderListener
        public void OnInitialized()
        {
        }

        public void OnPurchaseFailed(PurchaseArgs args, string error)
        {
            if (PurchaseFailed != null) { PurchaseFailed(args, error); }
        }

        public void OnPurchaseSucceeded(PurchaseArgs args)
        {
            if (PurchaseSucceeded != null) { PurchaseSucceeded(args); }
        }

        public void OnRestoreProductItem(PurchaseArgs args)
        {
            if (RestoreProductItem != null) { RestoreProductItem(args); }
        }

        public void OnStartRecord(bool success)
        {
        }

        public void OnStopRecord(bool success)
        {
        }

        public void OnGameExit(bool isExit)
        {
            if (OnGameExitComplete != null) { OnGameExitComplete(isExit); }
        }

        public void OnShowGameExit()
        {
            if (OnShowGameExitComplete != null) { OnShowGameExitComplete(); }
        }
        #endregion
    }
}
