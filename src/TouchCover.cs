/*
 * Holds one finger's touch data; a new instance starts with phase Canceled and a zero position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchCover
{
    public int fingerId;
    public TouchPhase phase = TouchPhase.Canceled;
    public Vector3 position;
    public TouchCover(int _fingerId)
    {
        fingerId = _fingerId;
        position = Vector3.zero;
    }
    public void Reset() {
    }
}
