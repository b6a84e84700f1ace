/*
 * Contract for an object that exposes its SkeletonDataAsset.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
