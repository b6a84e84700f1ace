/*
 * Contract for a binding that is attached to a source object with Bind and detached with Unbind.
 */
namespace Gravity.DataBinding
{
    public interface IBinding
    {
        bool IsBound { get; }
        void Bind(object source);
        void Unbind();
    }
}
