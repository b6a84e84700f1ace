/*
 * Widens letter spacing on a sibling Text by shifting each character's vertices right by
 * _textSpacing times the character's position in its line. The first character stays put, and at
 * the default of 10 the third character moves 20 units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
	public float _textSpacing = 10;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive() || vh.currentVertCount == 0)
		{
			return;
		}

		Text text = GetComponent<Text>();
		if (text == null)
		{
			Debug.LogError("Missing Text component");
			return;
		}

		List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);

		string[] strs = text.text.Split('\n');
		Line[] lines = new Line[strs.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			if (i == 0)
			{
				// Every line but the last gets one extra six-vertex slot for the '\n' that Split
				// removed; a single line also takes this branch.
				lines[i] = new Line(0, strs[i].Length + 1);
			}
			else if (i > 0 && i < lines.Length - 1)
			{
				lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length + 1);
			}
			else
			{
				lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length);
			}
		}

		UIVertex mid;
		for (int i = 0; i < lines.Length; i++)
		{
			for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)
			{
				if (j >= 0 && j < verts.Count)
				{
					mid = verts[j];
					mid.position += new Vector3(_textSpacing * ((j - lines[i].StartVertexIndex) / 6), 0, 0);
					verts[j] = mid;

					// Stream vertices 0, 1 and 2 of each character map to quad vertices 0, 1 and
					// 2, and stream vertex 4 maps to quad vertex 3, e.g. j = 10 writes vertex 7.
					if ((j % 6) <= 2)
					{
						vh.SetUIVertex(mid, j / 6 * 4 + (j % 6));
					}

					if (j % 6 == 4)
					{
						vh.SetUIVertex(mid, j / 6 * 4 + (j % 6) - 1);
					}
				}
			}
		}
	}
}
