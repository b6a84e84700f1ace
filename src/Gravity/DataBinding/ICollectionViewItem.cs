/*
 * Contract for a view item that carries a settable position Index.
 */
namespace Gravity.DataBinding
{
    public interface ICollectionViewItem
    {
        int Index { get; set; }
    }
}
