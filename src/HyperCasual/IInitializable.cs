/*
 * Contract for an object that is set up with Init and exposes IsInitialized.
 */
namespace HyperCasual
{
    public interface IInitializable
    {
        void Init();
        bool IsInitialized { get; }
    }
}
