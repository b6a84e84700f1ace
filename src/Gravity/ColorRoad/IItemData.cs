namespace Gravity.ColorRoad
{
    /// <summary>
    /// Least data every inventory item exposes: its type plus an ID string.
    /// </summary>
    public interface IItemData
    {
        /// <summary>
        /// 道具类型
        /// </summary>
        ItemType ItemType { get; }

        /// <summary>
        /// 道具 ID
        /// </summary>
        string ItemID { get; }

       
    }

}
