/*
 * Contract for an action whose CanExecute can be checked before Execute.
 */
namespace Gravity.DataBinding
{
    public interface ICommand
    {
        bool CanExecute();
        void Execute();
    }
}
