/*
 * Turns the first touch on screen into swipe, tap and double-tap events. Update only processes
 * touches while AcceptInput is true, and otherwise drops any pending swipe and double-tap state. A
 * touch that begins starts a Swipe record, and moving, ending or cancelling measures it, raising
 * OnSwipe once it has travelled far enough. A touch that ends without forming a swipe becomes a
 * tap, which HandleTap sorts into single, double or delayed single by timing.
 */
using System;
using UnityEngine;

public class TouchInput : MonoBehaviour
{
    public enum SwipeDirection
    {
        Up,
        Down,
        Left,
        Right,
        None
    }

    [Serializable]
    public class InputInfo
    {
        /// <summary>
        /// Compared against the pixel distance divided by screen dpi, so it is measured in inches.
        /// </summary>
        public float minDistance = 0.1f;
        /// <summary>
        /// Measured in seconds of real time between the end of one tap and the next.
        /// </summary>
        public float doubleTapDuration = 0.3f;
    }

    /// <summary>
    /// When did the player recently make a swipe across the screen? What were
    /// the swipe start position, end position and times.
    /// </summary>
    private class Swipe
    {
        public Vector3 end;
        public float endTime;
        public Vector3 start;
        public float startTime;
    }

    public event Action OnDelayedSingleTap;

    public event Action OnDoubleTap;

    public event Action OnSingleTap;

    public event Action<SwipeDirection> OnSwipe;

    public event Action<Vector3> OnTap;

    public InputInfo swipeInfo;

    /// <summary>
    /// Each weight is a percentage added to a multiplier of 1, so a weight of 50 scales that
    /// direction's score by 1.5.
    /// </summary>
    public float swipeDownwardsWeight;

    public float swipeHorizontalWeight;

    public float swipeUpwardsWeight;

    public bool AcceptInput { get; set; }

    private Swipe currentSwipe;

    private float lastTapTime;

    private bool wasDoubleTapped;

    private void Awake()
    {
        AcceptInput = true;
    }

    private void Update()
    {
        if (AcceptInput)
            HandleControls();
        else
        {
            if (currentSwipe != null || wasDoubleTapped)
            {
                currentSwipe = null;
                wasDoubleTapped = false;
            }
        }
    }

    private void HandleControls()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is tracked, so multi-touch gestures are not detected.
            Touch touch = Input.touches[0];

            // Raised every frame that a touch exists, whatever its phase.
            if (OnTap != null)
                OnTap(touch.position);

            if (touch.phase == TouchPhase.Began)
            {
                currentSwipe = new Swipe();
                currentSwipe.start = touch.position;
                currentSwipe.startTime = Time.realtimeSinceStartup;
            }

            if (touch.phase == TouchPhase.Moved ||
            touch.phase == TouchPhase.Ended ||
            touch.phase == TouchPhase.Canceled)
            {
                if (currentSwipe != null)
                {
                    currentSwipe.endTime = Time.realtimeSinceStartup;
                    currentSwipe.end = touch.position;
                    SwipeDirection direction = AnalyzeSwipe(currentSwipe);
                    if (direction != SwipeDirection.None)
                    {
                        if (OnSwipe != null)
                            OnSwipe(direction);

                        // Dropping the record means a long drag fires only once, and the tap check
                        // below is skipped for this touch.
                        currentSwipe = null;
                    }
                }
            }

            // handle tap
            if (touch.phase == TouchPhase.Ended && currentSwipe != null)
            {
                // The record still exists, so the touch never travelled minDistance and is treated
                // as a tap.
                currentSwipe.endTime = Time.realtimeSinceStartup;
                currentSwipe.end = touch.position;
                SwipeDirection direction = AnalyzeSwipe(currentSwipe);

                if (direction == SwipeDirection.None)
                    HandleTap();
            }
        }
    }

    private void HandleTap()
    {
        if (OnSingleTap != null)
            OnSingleTap();

        // With a window of 0.3, taps at 1.0 and 1.2 make a double tap. A third tap at 1.4 only
        // resets the flag, and a fourth at 1.55 counts as a double again. OnSingleTap fires for
        // every tap.
        if (Time.realtimeSinceStartup < lastTapTime + swipeInfo.doubleTapDuration)
        {
            if (!wasDoubleTapped)
            {
                if (OnDoubleTap != null)
                    OnDoubleTap();
                wasDoubleTapped = true;
            }
            else
            {
                wasDoubleTapped = false;
            }
        }
        else
        {
            wasDoubleTapped = false;
            if (OnDelayedSingleTap != null)
                OnDelayedSingleTap();
        }

        lastTapTime = Time.realtimeSinceStartup;
    }

    private SwipeDirection AnalyzeSwipe(Swipe swipe)
    {
        float screenDpi = Screen.dpi;

        if(screenDpi <= 1f)
        {
            // Used when Screen.dpi reports nothing usable, so the distance check still has a
            // divisor.
            screenDpi = 96;  // Default DPI value.
        }

        // If the distance between the start of the swipe and the end of the
        // swipe is not big enough, then don't bother trying to analyze the
        // swipe.
        if (Vector2.Distance(swipe.start, swipe.end) / screenDpi < swipeInfo.minDistance)
            return SwipeDirection.None;

        Vector3 swipeDirection = swipe.end - swipe.start;
        SwipeDirection direction = SwipeDirection.None;
        // Starting at 0 means a direction with a non-positive score can never win. The strict
        // comparisons keep the earlier direction on a tie. For example, a swipe of (100, 60) with
        // no weights scores Up 60 and Right 100, giving Right, but an upwards weight of 100 lifts
        // Up to 120.
        float bestDot = 0f;
        float upMultiplier = 1.0f + (swipeUpwardsWeight * 0.01f);
        float downMultiplier = 1.0f + (swipeDownwardsWeight * 0.01f);
        float horizontalMultiplier = 1.0f + (swipeHorizontalWeight * 0.01f);

        float dot = Vector3.Dot(swipeDirection, Vector3.up * upMultiplier);
        if (dot > bestDot)
        {
            bestDot = dot;
            direction = SwipeDirection.Up;
        }

        dot = Vector3.Dot(swipeDirection, Vector3.down * downMultiplier);
        if (dot > bestDot)
        {
            bestDot = dot;
            direction = SwipeDirection.Down;
        }

        dot = Vector3.Dot(swipeDirection, Vector3.left * horizontalMultiplier);
        if (dot > bestDot)
        {
            bestDot = dot;
            direction = SwipeDirection.Left;
        }

        dot = Vector3.Dot(swipeDirection, Vector3.right * horizontalMultiplier);
        if (dot > bestDot)
        {
            bestDot = dot;
            direction = SwipeDirection.Right;
        }

        return direction;
    }
}
