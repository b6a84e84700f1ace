/*
 * Turns a swipe on the level into a ball move: the touch that EasyTouch reports going down and up
 * again gives a direction, the longer axis wins, and a swipe shorter than minSwipe is ignored.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour {
    public float minSwipe = 30f;
    private Vector2 startPos;
    private bool isTouching;

    void OnEnable() {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable() {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void On_TouchStart(Vector2 position) {
        startPos = position;
        isTouching = true;
    }

    void On_TouchUp(Vector2 position) {
        if (!isTouching || BallMove.Instance == null) {
            return;
        }
        isTouching = false;
        Vector2 delta = position - startPos;
        if (delta.magnitude < minSwipe) {
            return;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) {
            if (delta.x > 0) {
                BallMove.Instance.RightMove();
            } else {
                BallMove.Instance.LeftMove();
            }
        } else {
            if (delta.y > 0) {
                BallMove.Instance.UpMove();
            } else {
                BallMove.Instance.DownMove();
            }
        }
    }
}
