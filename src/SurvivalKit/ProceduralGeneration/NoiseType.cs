/*
 * Declares the noise kinds Perlin, Simplex, Worley and Voronoi; Perlin is the default value.
 */
using UnityEngine;

namespace SurvivalKit.ProceduralGeneration
{
	public enum NoiseType
	{
		Perlin,
		Simplex,
		Worley,
		Voronoi
	}
}
