/*
 * Plays the position tween forward to show the pump and backward to hide it.
 */
using UnityEngine;

public class ControllPump : MonoBehaviour
{
    public TweenPosition tweenPos;
    public TweenRotation tweenRotate;

    public void ShowPump()
    {
        tweenPos.PlayForward();
    }

    public void HidePump()
    {
        tweenPos.PlayReverse();
    }
}
