/*
 * Turns mouse drags into a movement direction on the XZ plane. Each frame it takes how far the
 * pointer moved since the last frame, maps screen Y to Z, scales that by sensitivity and adds it
 * to Direction. As a result, Direction holds the scaled drag since the press, and releasing the
 * button resets it to zero.
 */
using UnityEngine;

public class SwipeController : ISnowBallInput
{
    [SerializeField]
    private float sensitivity = 0.01f;

    private Vector3 prevPos, currentPos;

    private void Update()
    {
        UpdateMousePosition();
        UpdateController();
    }

    private void UpdateMousePosition()
    {
        bool isClick = Input.GetMouseButtonDown(0);
        bool isHold = Input.GetMouseButton(0);
        bool isEnd = Input.GetMouseButtonUp(0);

        // On the press frame the hold branch also runs, but prev and current already match, so
        // that frame adds no movement.
        if (isClick)
        {
            currentPos = Input.mousePosition;
            prevPos = currentPos;
        }

        if (isHold)
        {
            prevPos = currentPos;
            currentPos = Input.mousePosition;
        }

        if (isEnd)
        {
            prevPos = currentPos;
            Direction = Vector3.zero;
        }
    }

    private void UpdateController()
    {
        Vector3 dirToMousePos = currentPos - prevPos;

        // xZ平面移動
        dirToMousePos.z = dirToMousePos.y;
        dirToMousePos.y = 0;

        // 入力方向を加算
        Direction += dirToMousePos * sensitivity;
    }
}
