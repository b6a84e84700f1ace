/*
 * Contract for an object whose change event passes the sender and a property name.
 */
namespace Gravity.DataBinding
{
    using System;
    
    public interface INotifyPropertyChanged
    {
        event Action<object, string> PropertyChanged;
    }
}
