// Stand-in for the Unity engine: the UnityEngine.Playables and UnityEngine.Timeline namespaces, which the timeline player and Spine's playables import without calling anything in them.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject { }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset { }
}
