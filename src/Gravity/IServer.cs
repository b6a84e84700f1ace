/*
 * A server object with three parameterless void calls: Init, Update and Shutdown.
 */
namespace Gravity
{
    public interface IServer
    {
        void Init();
        void Update();
        void Shutdown();        
    }
}
