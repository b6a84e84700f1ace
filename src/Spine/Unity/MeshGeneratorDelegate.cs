/*
 * Declares a callback that receives the mesh generator buffers by value.
 */
using UnityEngine;

namespace Spine.Unity {
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
}
