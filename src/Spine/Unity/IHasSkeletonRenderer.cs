/*
 * Contract for an object that exposes its SkeletonRenderer.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
