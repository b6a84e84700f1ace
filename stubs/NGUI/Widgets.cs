// Stand-in for NGUI: widgets (UILabel, UISprite) and the scroll view, holding their state (nothing is drawn).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    [SerializeField] string mText = "";
    public string text { get => mText; set => mText = value ?? ""; }
}

public class UISprite : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    public Vector3 MoveAxis => Vector3.right;

    // A wheel step: the content moves along the scroll axis by delta.
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || delta == 0f) return;
        MoveRelative(MoveAxis * delta);
    }

    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}
