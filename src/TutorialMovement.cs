/*
 * Moves a tutorial finger along a figure-eight path, where x = sin t·|sin t| and y = sin 2t.
 */
using UnityEngine;

public class TutorialMovement : MonoBehaviour
{
    [SerializeField] float animationSpeed = 0.01f;
    [SerializeField] float width = 180f;
    [SerializeField] float height = 80f;
    [SerializeField] RectTransform Finger;
    float t;
    void Update()
    {
        // The angle grows by a fixed step each frame; at 0.01, one loop takes about 628 frames.
        t += animationSpeed;
        if (t > Mathf.PI * 2)
        {
            t -= Mathf.PI * 2;
        }
        float x = Mathf.Sin(t);
        // Squaring while keeping the sign makes the finger linger at the sides; at t=π/4, x is 0.5
        // instead of 0.707.
        x *= Mathf.Abs(x);
        Finger.localPosition = new Vector3(x * width, Mathf.Sin(2 * t) * height, 0);
    }
}
