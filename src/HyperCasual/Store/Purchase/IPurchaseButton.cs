/*
 * Contract for a purchase button that refreshes its display and turns interaction on or off.
 */
namespace HyperCasual.Store.Purchase
{
    public interface IPurchaseButton
    {
        void UpdateButton();
        void EnableButton(bool enable);
    }
}
