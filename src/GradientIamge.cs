/*
 * Recolors a UI graphic's mesh as a gradient while Unity's UI rebuilds it. With isMid set, each
 * four-vertex quad is split in two by a new pair of vertices at the middle of its top and bottom
 * edges. Those midpoints take the configured color and the corners keep their own, so the color
 * runs from the edges to a band down the middle. Otherwise every vertex is colored by where it
 * sits in the mesh's bounding box, blending from the first vertex's color at the minimum edge to
 * the configured color at the maximum edge, along the axis chosen by mDirection.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class GradientIamge : BaseMeshEffect {
    /// <summary>
    /// Axis used only in the bounding-box mode; the isMid branch never reads it.
    /// </summary>
    private enum Direction {
        Vertical,
        Horizontal
    }
    [SerializeField]
    private Direction mDirection;
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private bool isMid = true;
    
    public override void ModifyMesh (VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        if (vh.currentVertCount == 0)
        {
            return;
        }

        if (isMid)
        {
            var vertex = new System.Collections.Generic.List<UIVertex>();
            // Steps in fours, so the vertices must come as consecutive quads; v0 is the fourth
            // corner, sharing an edge with v1 and with v3.
            for (var i = 0; i < vh.currentVertCount; i += 4)
            {
                UIVertex v0 = new UIVertex(),
                    v1 = new UIVertex(),//左上
                    v2 = new UIVertex(),//右上
                    v3 = new UIVertex();//右下
                vh.PopulateUIVertex(ref v0, i);
                vh.PopulateUIVertex(ref v1, i + 1);
                vh.PopulateUIVertex(ref v2, i + 2);
                vh.PopulateUIVertex(ref v3, i + 3);
                ///获取上下的中点坐标
                UIVertex vm = new UIVertex();
                // Only position, uv0, normal and tangent are set on each midpoint, and its color
                // is replaced, so the original edge colors never blend into it.
                vm.position = (v1.position + v2.position) / 2.0f;
                vm.uv0 = (v1.uv0 + v2.uv0) / 2;
                vm.color = color;
                vm.normal = v0.normal;
                vm.tangent = v0.tangent;

                UIVertex vm1 = new UIVertex();
                vm1.position = (v0.position + v3.position) / 2.0f;
                vm1.uv0 = (v0.uv0 + v3.uv0) / 2;
                vm1.color = color;
                vm1.normal = v0.normal;
                vm1.tangent = v0.tangent;
                // Six vertices per quad in this order: v0, v1, top midpoint, v2, v3, bottom
                // midpoint; the index offsets below depend on exactly this order.
                vertex.Add(v0);
                vertex.Add(v1);
                vertex.Add(vm);
                vertex.Add(v2);
                vertex.Add(v3);
                vertex.Add(vm1);
            }
            List<int> quad = new List<int>();

            // Per quad, triangles (0,1,2) and (0,2,5) fill the left half and (2,3,4) and (2,4,5)
            // fill the right half, so both halves share the midpoint edge.
            for (int i = 0; i < vertex.Count; i += 6)
            {
                quad.Add(i);
                quad.Add(i + 1);
                quad.Add(i + 2);
                quad.Add(i + 0);
                quad.Add(i + 2);
                quad.Add(i + 5);
                quad.Add(i + 2);
                quad.Add(i + 3);
                quad.Add(i + 4);
                quad.Add(i + 2);
                quad.Add(i + 4);
                quad.Add(i + 5);
            }
            // Clear drops the original four-vertex geometry before the six-vertex stream replaces
            // it.
            vh.Clear();
            vh.AddUIVertexStream(vertex, quad);

        }
        else
        {
            List<UIVertex> list = new List<UIVertex>();
            ///获取Mesh的所有顶点
            vh.GetUIVertexStream(list);
            // With no vertices the method returns and the mesh is left as it was.
            if (list == null || list.Count == 0)
            {
                ///警告：没有从Mesh的顶点中获取到数据

                return;
            }

            // The first vertex's color is the start of the blend for every vertex, including
            // itself.
            Color scolor = list[0].color;


            float XMin = list[0].position.x;
            float XMax = list[0].position.x;

            float YMin = list[0].position.y;
            float YMax = list[0].position.y;

            // A single pass finds the bounding box, seeded from vertex 0 so that the loop can
            // start at 1.
            for (int i = 1; i < list.Count; i++)
            {
                float y = list[i].position.y;
                if (y > YMax)
                {
                    YMax = y;
                }
                else if (y < YMin)
                {
                    YMin = y;
                }

                float x = list[i].position.x;
                if (x > XMax)
                {
                    XMax = x;
                }
                else if (x < XMin)
                {
                    XMin = x;
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                ///获取到此顶点的临时对象
                UIVertex temp = list[i];

                float lerp = 0f;
                if (mDirection == Direction.Vertical)
                {
                    // Example: with YMin 0 and YMax 100, a vertex at y 25 gets 0.25, a quarter of
                    // the way from the start color to color.
                    lerp = (temp.position.y - YMin) / (YMax - YMin);
                }
                else
                {
                    lerp = (temp.position.x - XMin) / (XMax - XMin);
                }

                temp.color = Color.Lerp(scolor, color, lerp);
                ///对此顶点重新赋值
                list[i] = temp;
            }
            ///利用此数据流，重新填充Mesh
            vh.Clear();
            // GetUIVertexStream returned a flat triangle list, so it goes back as a triangle
            // stream rather than with indices.
            vh.AddUIVertexTriangleStream(list);

        }


    }
}
