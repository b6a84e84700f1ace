/*
 * Declares a playables delegate that receives a Spine Event.
 */
using Spine.Unity.Playables;
using UnityEngine.Playables;

namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate (Event e);
}
