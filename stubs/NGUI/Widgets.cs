// Stand-in for NGUI: widgets (UIWidget, UILabel, UISprite) and the scroll view, holding their state (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public float alpha { get => color.a; set => color.a = value; }
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public int fontSize = 16;
    public string text { get => mText; set => mText = value ?? ""; }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public float scrollWheelFactor = 0.25f;

    public Vector3 MoveAxis => movement switch
    {
        Movement.Vertical => Vector3.up,
        Movement.Unrestricted => new Vector3(1f, 1f, 0f),
        Movement.Custom => new Vector3(customMovement.x, customMovement.y, 0f),
        _ => Vector3.right,
    };

    // A wheel step: the content moves along the scroll axis by delta.
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || delta == 0f) return;
        MoveRelative(MoveAxis * delta);
    }

    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
    public void MoveAbsolute(Vector3 absolute) => MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    public void ResetPosition() { }
}
