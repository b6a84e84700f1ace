// Stand-in for the Unity engine: the UnityEngine.AI namespace (navigation), which the snowball input imports without calling anything in it.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
