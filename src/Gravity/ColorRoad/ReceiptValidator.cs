/*
 * Result codes for month-card rewards, privilege purchases and plain purchases.
 */
using Newtonsoft.Json;

namespace Gravity.ColorRoad
{
    public enum MonthCardRewardResult
    {
        Success,
        AlreadyClaimed,
        NoMonthCard,
        NeedOnline,
        Timeout,
    }

    public enum PrivilegeResult
    {
        Success,
        AlreadyBought,
        AlreadyClaimed,
        NotEnoughPrice,
        NotPurchased,
        InvalidRefID,
    }

    public enum PurchaseResult
    {
        /// <summary>
        /// Success is 0, so a default PurchaseResult reads as success until it is set to Failed.
        /// </summary>
        Success,
        Failed,
    }
}
