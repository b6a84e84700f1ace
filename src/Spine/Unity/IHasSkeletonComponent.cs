/*
 * Contract for an object that exposes its ISkeletonComponent.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}
}
