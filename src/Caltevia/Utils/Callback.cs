/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace Caltevia.Utils {
    public delegate void Callback();
}
