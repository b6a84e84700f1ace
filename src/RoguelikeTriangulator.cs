/*
 * Triangulates a simple polygon, given as 3D points, by ear clipping. It first drops one axis to
 * project the points onto a plane. The resulting indices feed either a UGUI VertexHelper or a new
 * Mesh, with UVs normalized to the polygon's bounding box on the two kept axes. All intermediate
 * work uses static buffers sized by CachePointCount, and these are shared across calls.
 * Triangulate therefore returns the same indices array every time; only its first indiceCount
 * entries are valid, and each call overwrites the last.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class RoguelikeTriangulator
{
	/// <summary>
	/// Every static point buffer holds this many entries; polygons with more points overflow them.
	/// </summary>
	public static readonly int CachePointCount = 100;
	private static readonly Vector2 ZeroVector2 = new Vector2(0f, 0f);
	private static readonly Vector4 s_DefaultTangent = new Vector4(1f, 0f, 0f, -1f);
	private static readonly Vector3 s_DefaultNormal = Vector3.back;

	private static Vector2[] m_points = new Vector2[CachePointCount];
	private static Mesh CachedMesh = new Mesh();
	/// <summary>
	/// A polygon of n points yields n-2 triangles of 3 indices each, so 100 points need 294 slots.
	/// </summary>
	private static int[] indices = new int[3 * (CachePointCount - 2)];
	private static int[] vertexIndexCache = new int[CachePointCount];
	private static Vector2[] uvCache = new Vector2[CachePointCount];

	//计算多边形需要的顶点索引，参数3用来返回顶点索引数
	public static int[] CalculateTriangulate(Vector3[] points, int ignoreAxis, out int indiceCount, bool reverseArray = false)
	{
		// Has no length check; more than CachePointCount points overruns m_points.
		int n = points.Length;

		switch (ignoreAxis)
		{
			// 0 keeps (y,z), 1 keeps (x,z), and any other value keeps (x,y).
			case 0:
				for (int i = 0; i < n; ++i)
				{
					Vector3 p = points[i];
					m_points[i] = new Vector2(p.y, p.z);
				}
				break;
			case 1:
				for (int i = 0; i < n; ++i)
				{
					Vector3 p = points[i];
					m_points[i] = new Vector2(p.x, p.z);
				}
				break;
			default:
				for (int i = 0; i < n; ++i)
				{
					Vector3 p = points[i];
					m_points[i] = new Vector2(p.x, p.y);
				}
				break;
		}

		// reverseArray is passed on to Triangulate.
		return Triangulate(m_points, n, out indiceCount, reverseArray);
	}

	/// <summary>
	/// 计算多边形需要的顶点索引
	/// </summary>
	/// <param name="m_points">多边形顶点</param>
	/// <param name="n">多边形顶点数</param>
	/// <param name="indiceCount">返回顶点索引数</param>
	/// <param name="reverseArray"></param>
	/// <returns></returns>
	public static int[] Triangulate(Vector2[] m_points, int n, out int indiceCount, bool reverseArray = false)
	{
		indiceCount = 0;
		// With fewer than 3 points, returns the shared buffer with indiceCount left at 0.
		if (n < 3)
			return indices;

		// V maps positions in the shrinking polygon to original point indices. It is filled in
		// reverse when the signed area is not positive, so the ear test always sees
		// counter-clockwise order.
		int[] V = vertexIndexCache;

		/* we want a counter-clockwise polygon in V */

		if (0.0f < Area(m_points, n))
		{
			for (int v = 0; v < n; v++)
			{
				V[v] = v;
			}
		}
		else
		{
			for (int v = 0; v < n; v++)
			{
				V[v] = (n - 1) - v;
			}
		}

		int nv = n;

		/*  remove nv-2 vertices, creating 1 triangle every time */
		int count = 2 * nv; /* error detection */

		int triangleCount = 0;
		int v2 = nv - 1;
		// Each pass tests one candidate ear. After 2*nv failures in a row it returns whatever
		// triangles were already written, and reverseArray is not applied on that path.
		while (nv > 2)
		{
			/* if we loop, it is probably a non-simple polygon */
			if ((count--) <= 0)
			{
				//** Triangulate: ERROR - probable bad polygon!
				return indices;
			}

			/* three consecutive vertices in current polygon, <u,v,w> precious, current, next*/

			int u = v2;
			// Wraps u to 0 once removals have shrunk nv to u or below.
			if (nv <= u)
				u = 0; /* the precious one */

			// With nv=4 and v2=3, u becomes 3, v2 wraps to 0 and w to 1, giving consecutive
			// corners 3,0,1.
			v2 = u + 1;
			if (nv <= v2)
				v2 = 0; /* the current, */

			int w = v2 + 1;
			if (nv <= w)
				w = 0; /*  the next one */

			// True only for a convex corner that contains no other remaining vertex, so clipping
			// it keeps the rest simple.
			if (Snip(m_points, u, v2, w, nv, V))
			{
				/* true names of the vertices */
				int a = V[u];
				int b = V[v2];
				int c = V[w];

				/* output Triangle */
				indices[indiceCount] = a;
				indiceCount++;

				indices[indiceCount] = b;
				indiceCount++;

				indices[indiceCount] = c;
				indiceCount++;

				triangleCount++;

				/* remove v from the remaining polygon */
				for (int s = v2, t = v2 + 1; t < nv; s++, t++)
				{
					// Shifts the later entries left to drop the clipped middle vertex, so
					// positions past v2 now refer to the next vertices.
					V[s] = V[t];
				}

				nv--;

				/* reset error detection counter */
				count = 2 * nv;
			}
		}

		// Reversing the whole range flips the winding of every triangle and also reverses their
		// order.
		if (reverseArray)
			Array.Reverse(indices, 0, indiceCount);

		return indices;
	}

	/// <summary>
	/// 计算多边形的面积
	/// </summary>
	/// <param name="n"></param>
	/// <returns></returns>
	private static float Area(Vector2[] m_points, int n)
	{
		// Shoelace sum: the square (0,0),(1,0),(1,1),(0,1) adds 0+0+1+1=2 and returns +1, positive
		// for counter-clockwise.
		float A = 0.0f;

		int p = n - 1;
		int q = 0;
		while (q < n)
		{
			Vector2 p1 = m_points[p];

			Vector2 p2 = m_points[q];

			A += p1.x * p2.y - p2.x * p1.y;

			p = q++;
		}
		return (A * 0.5f);
	}

	private static bool Snip(Vector2[] m_points, int u, int v, int w, int n, int[] V)
	{
		int p;

		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];

		// The cross product of AB and AC falls below Epsilon for a clockwise or collinear corner,
		// which cannot be an ear of a counter-clockwise polygon.
		if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;

		// Checks every other remaining vertex, so each ear test costs O(nv).
		for (p = 0; p < n; p++)
		{
			if ((p == u) || (p == v) || (p == w))
				continue;

			Vector2 P = m_points[V[p]];

			if (InsideTriangle(A, B, C, P))
				return false;
		}

		return true;
	}

	private static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float ax = C.x - B.x; float ay = C.y - B.y;
		float bx = A.x - C.x; float by = A.y - C.y;
		float cx = B.x - A.x; float cy = B.y - A.y;
		float apx = P.x - A.x; float apy = P.y - A.y;
		float bpx = P.x - B.x; float bpy = P.y - B.y;
		float cpx = P.x - C.x; float cpy = P.y - C.y;

		float aCROSSbp = ax * bpy - ay * bpx;
		float cCROSSap = cx * apy - cy * apx;
		float bCROSScp = bx * cpy - by * cpx;

		// All three edge tests use >=, so a point on an edge or on a corner counts as inside; a
		// duplicated corner point therefore blocks that ear.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}

	/// <summary>
	/// 填充UGUI的顶点助手
	/// </summary>
	/// <param name="vertexIndex"></param>
	/// <param name="vertices"></param>
	/// <param name="ignoreAxis">Ignoreaxis: 0，X轴，维持Y轴和Z轴不变；1，Y轴，维持X轴和Z轴不变；2，Z轴，维持X轴和Y轴不变，eg,欧拉角度99,那么z轴（小写）不变,ignoreaxis 为2，得到u（x小写）v（y小写）坐标</param>
	/// <param name="vh"></param>
	/// <param name="color"></param>
	public static void FillUGUIVertexHelper(ref int vertexIndex, Vector3[] vertices, int ignoreAxis,
		VertexHelper vh, Color32 color)
	{
		int n = vertices.Length;
		// The only point-count guard in the class; BuildMesh and CalculateTriangulate do not
		// check.
		if (n > CachePointCount)
		{
			throw new IndexOutOfRangeException();
		}

		int indiceCount = 0;
		int[] indexs = CalculateTriangulate(vertices, ignoreAxis, out indiceCount);

		int maxIndex = indiceCount - 1;

		//根据顶点特性得到UV
		Vector2[] uvs = uvCache;
		// Tracks the bounds on all three axes, though only the two kept axes feed the UVs.
		float xMin, xSize, yMax, ySize;
		float maxX = float.MinValue;
		float minX = float.MaxValue;
		float maxY = float.MinValue;
		float minY = float.MaxValue;
		float maxZ = float.MinValue;
		float minZ = float.MaxValue;
		for (int i = 0; i < n; i++)
		{
			Vector3 vertex = vertices[i];
			if (vertex.x < minX)
				minX = vertex.x;

			if (vertex.x > maxX)
				maxX = vertex.x;

			if (vertex.y < minY)
				minY = vertex.y;

			if (vertex.y > maxY)
				maxY = vertex.y;

			if (vertex.z < minZ)
				minZ = vertex.z;

			if (vertex.z > maxZ)
				maxZ = vertex.z;
		}

		// Maps each kept coordinate to 0..1 across the bounding box. A zero extent on a kept axis
		// divides by zero and yields NaN or infinite UVs.
		if (ignoreAxis == 0)
		{
			xMin = minY;
			xSize = maxY - minY;
			yMax = minZ;
			ySize = maxZ - minZ;

			for (int i = 0; i < n; i++)
			{
				uvs[i] = new Vector2((vertices[i].y - xMin) / xSize, (vertices[i].z - yMax) / ySize);
			}
		}
		else if (ignoreAxis == 1)
		{
			xMin = minX;
			xSize = maxX - minX;
			yMax = minZ;
			ySize = maxZ - minZ;

			for (int i = 0; i < n; i++)
			{
				uvs[i] = new Vector2((vertices[i].x - xMin) / xSize, (vertices[i].z - yMax) / ySize);
			}
		}
		else //默认ignoreAxis=2的情况
		{
			xMin = minX;
			xSize = maxX - minX;
			yMax = minY;
			ySize = maxY - minY;

			for (int i = 0; i < n; i++)
			{
				uvs[i] = new Vector2((vertices[i].x - xMin) / xSize, (vertices[i].y - yMax) / ySize);
			}
		}

		// Gives each triangle its own three vertices, so vertexIndex must start at the count of
		// vertices already in vh and advances by 3 per triangle.
		for (int i = 0; i < indiceCount; i += 3)
		{
			for (int j = 0; j < 3; ++j)
			{
				// Reads the indices from the end backward: with 6 indices, the first triangle
				// takes 5,4,3 and the second 2,1,0. This matches the reversal BuildMesh requests
				// with reverseArray.
				int index = indexs[(maxIndex - i) - j];
				vh.AddVert(vertices[index], color, uvs[index]);
			}

			vh.AddTriangle(vertexIndex, vertexIndex + 1, vertexIndex + 2);
			vertexIndex += 3;
		}
	}

	/// <summary>
	/// 填充Mesh
	/// </summary>
	/// <returns></returns>
	public static Mesh BuildMesh(Vector3[] vertices, int ignoreAxis)
	{
		//计算三角形
		int indiceCount = 0;
		// Passes reverseArray true so the winding matches the one FillUGUIVertexHelper gets by
		// reading backward.
		int[] indexs = CalculateTriangulate(vertices, ignoreAxis, out indiceCount, true);

		// Copies the indices out because the returned array is the shared static buffer, which the
		// next triangulation overwrites.
		int[] targetIndex = new int[indiceCount];

		Array.Copy(indexs, targetIndex, indiceCount);

		Mesh meshData = new Mesh();
		meshData.vertices = vertices;
		meshData.triangles = targetIndex;

		// Recomputes the bounds from the vertices; their min and size supply the UV normalization
		// below.
		meshData.RecalculateBounds();

		//根据顶点特性得到UV
		Vector2[] uvs = new Vector2[vertices.Length];

		float xMin, xSize, yMax, ySize;
		Bounds bound = meshData.bounds;

		if (ignoreAxis == 0)
		{
			xMin = bound.min.y;
			xSize = bound.size.y;
			yMax = bound.min.z;
			ySize = bound.size.z;

			for (int i = 0; i < vertices.Length; i++)
			{
				uvs[i] = new Vector2((vertices[i].y - xMin) / xSize, (vertices[i].z - yMax) / ySize);
			}
		}
		else if (ignoreAxis == 1)
		{
			xMin = bound.min.x;
			xSize = bound.size.x;
			yMax = bound.min.z;
			ySize = bound.size.z;

			for (int i = 0; i < vertices.Length; i++)
			{
				uvs[i] = new Vector2((vertices[i].x - xMin) / xSize, (vertices[i].z - yMax) / ySize);

			}
		}
		else
		{
			xMin = bound.min.x;
			xSize = bound.size.x;
			yMax = bound.min.y;
			ySize = bound.size.y;

			for (int i = 0; i < vertices.Length; i++)
			{
				uvs[i] = new Vector2((vertices[i].x - xMin) / xSize, (vertices[i].y - yMax) / ySize);
			}
		}

		meshData.uv = uvs;
		meshData.RecalculateNormals();
		return meshData;
	}

}
