// The engine's UI Elements namespace: DemoText names it in a using but takes nothing from it.
namespace UnityEngine.UIElements { }
