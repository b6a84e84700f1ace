/*
 * Declares the handler type for ISkeletonAnimation bone update events; it receives the animation.
 */
using UnityEngine;

namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
