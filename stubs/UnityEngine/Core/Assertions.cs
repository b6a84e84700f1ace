// Stand-in for the Unity engine: the UnityEngine.Assertions namespace that scripts import (no member of it is called).
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
