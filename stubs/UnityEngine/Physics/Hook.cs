// Stand-in for the Unity engine: hooks the physics step into the frame loop when the stand-ins load.
namespace UnityEngine
{
    static class PhysicsHook
    {
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() { if (EngineLoop.PhysicsStep == null) EngineLoop.PhysicsStep = PhysicsWorld.Step; }
    }
}
