using UnityEngine.UI;

/// <summary>
/// Non-drawing graphic, for raycasting only.
/// </summary>

public class NonDrawingGraphic : Graphic
{
    /// <summary>
    /// Keeping these empty means no material or mesh rebuild for a graphic that draws nothing.
    /// </summary>
    public override void SetMaterialDirty() { }
    public override void SetVerticesDirty() { }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // An empty mesh keeps it invisible while it still receives raycasts.
        vh.Clear();
    }
}
