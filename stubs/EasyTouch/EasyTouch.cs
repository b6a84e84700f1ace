// Stand-in for EasyTouch: the gesture component; it turns the engine's touches into touch events (no gesture recognition).
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchHandler(Vector2 position);
    public static event TouchHandler On_TouchStart, On_TouchUp;

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) On_TouchStart?.Invoke(Input.mousePosition);
        if (Input.GetMouseButtonUp(0)) On_TouchUp?.Invoke(Input.mousePosition);
    }
}
