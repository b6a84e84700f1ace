/*
 * Combines a floating joystick with a button that lies inside the same touch area. A press always
 * places the background at the touch point and sets PointerDown; if it lands in clickArea, the
 * button gets pointer-down and a pending tap starts. A drag clears the pending tap, and Update
 * forwards pointer-down again once dragDetectTime passes, so only a release before then, with no
 * drag, is forwarded as a click. While a tap is pending Update does not push the axis; otherwise
 * the axis, in container units rather than normalized, is pushed every frame while pressed.
 */
using DG.Tweening;
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoystickClickableBinder
    : MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragHandler,
        IPointerClickHandler,
        IEndDragHandler,
        IPointerEnterHandler,
        IPointerExitHandler
{
    public enum AxisOption
    {
        Both = 0,
        Horizontal,
        Vertical
    }

    public string path;
    public string flagPath;
    public AxisOption axisOption;
    public float minMovement;
    public float maxMovement;
    public RectTransform container;
    public RectTransform moveItem;
    public RectTransform bgItem;
    public GameObject clickItem;
    public float moveScale;
    public float maxMoveDistance;
    public float resumeTime;
    /// <summary>
    /// Seconds a press in clickArea can be held without dragging and still count as a tap.
    /// </summary>
    public float dragDetectTime = 0.1f;

    public Button clickButton;
    public RectTransform clickArea;

    private Binding binding;
    private Binding flagBinding;
    private IDataContext dataContext;
    private Vector2 startPosition;

    private Vector2 inputAxis;
    private Timer timer;
    private Vector3 indicatorPosition;

    private bool enableResume;
    private Vector2 previousPosition;

    private int currentFingerID;
    private float dragDetectTimer;
    /// <summary>
    /// True from a press in clickArea until a drag, the timeout in Update, or the release.
    /// </summary>
    private bool pendingPointerDown;
    /// <summary>
    /// Press event kept so Update can forward it to the button after the timeout; null when the
    /// press was outside clickArea.
    /// </summary>
    private PointerEventData eventData;

    private bool pointerDown;

    public bool PointerDown
    {
        get { return pointerDown; }
        // Pushes the flag and the axis only when the value changes; repeated assignments are
        // no-ops.
        set
        {
            if (pointerDown == value)
                return;

            pointerDown = value;
            flagBinding.UpdateSource();
            // The axis goes with the flag, so a release pushes the zero axis it has just set.
            binding.UpdateSource();
        }
    }

    public Vector2 InputAxis
    {
        get { return inputAxis; }
        set
        {
            if (inputAxis == value)
                return;
            inputAxis = value;
        }
    }

    private void Start()
    {
        timer = new Timer(resumeTime);

        // The knob eases back to its position at Start after release.
        indicatorPosition = moveItem ? moveItem.anchoredPosition : Vector2.zero;

        GameInput.Instance.CancelJoysticker += CancelInput;

        CreateBinding();
    }

    private void OnDestroy()
    {
        BindingUtility.RemoveBinding(binding, dataContext);
        if (GameInput.Instance)
            GameInput.Instance.CancelJoysticker -= CancelInput;
    }

    private void Update()
    {
        // The axis is held back while a tap is still pending.
        if (pointerDown && !pendingPointerDown)
            binding.UpdateSource();

        if (pendingPointerDown)
        {
            dragDetectTimer += Time.deltaTime;

            // Timeout reached without a drag: the stored press is forwarded to the button again
            // and the press no longer counts as a tap.
            if (dragDetectTimer >= dragDetectTime)
            {
                clickButton.OnPointerDown(eventData);
                pendingPointerDown = false;
                dragDetectTimer = 0;
            }
        }

        if (!enableResume || moveItem == null)
            return;

        // Only the knob eases back; the background is hidden on release rather than moved.
        timer.Update();
        moveItem.anchoredPosition = Vector3.Lerp(moveItem.anchoredPosition, indicatorPosition,
            timer.NormalizedTime);
        if (timer.IsEnd)
        {
            timer.Reset();
            enableResume = false;
        }
    }

    private void CreateBinding()
    {
        binding = new Binding(path, this,
            "InputAxis", Binding.BindingMode.OneWayToSource);
        binding.Flags = Binding.ControlFlags.ResetSourceValue;

        flagBinding = new Binding(flagPath, this,
            "PointerDown", Binding.BindingMode.OneWayToSource);
        flagBinding.Flags = Binding.ControlFlags.ResetSourceValue;

        // Registers both bindings with the data context found from the transform and keeps the
        // context for OnDestroy.
        BindingUtility.AddBinding(
            new System.Collections.Generic.List<IBinding>()
            {
                binding,
                flagBinding
            },
            transform, out dataContext);
    }

    private Vector2 GetPoint(RectTransform from, RectTransform to)
    {
        var screenPoint = RectTransformUtility.WorldToScreenPoint(null, from.position);
        Vector2 result;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenPoint, null, out result);
        return result;
    }

    /// <summary>
    /// Runs on GameInput's CancelJoysticker: zeroes the axis, starts the ease-back, pushes the
    /// released flag with the zero axis and hides the background, leaving clickItem as it is.
    /// </summary>
    private void CancelInput()
    {
        InputAxis = Vector2.zero;
        enableResume = true;
        PointerDown = false;
        if (bgItem)
        {
            bgItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Caps the knob at maxMoveDistance from previousPosition; past the cap the background is
    /// dragged so the knob sits on its rim under the finger. Example: maxMoveDistance 80, start
    /// (0,0), finger (0,120): knob (0,80), background and new start (0,40).
    /// </summary>
    private void ProcessIndicatorMovement(Vector2 currentPosition, Vector3 direction, float distance)
    {
        bool shift;

        float finalMoveScale = moveScale;

        var finalDirection = currentPosition - previousPosition;
        var finalDistance = finalDirection.magnitude;

        if (finalDistance > 0f)
            finalDirection = finalDirection / finalDistance;
        if (finalDistance <= maxMoveDistance)
        {
            moveItem.anchoredPosition = finalDistance * finalDirection;
            shift = false;
        }
        else
        {
            moveItem.anchoredPosition = maxMoveDistance * finalDirection;
            shift = true;
        }

        if (shift)
        {
            var shiftDirection = distance * direction;
            var currentBG = currentPosition - moveItem.anchoredPosition;
            bgItem.anchoredPosition = currentBG;
            previousPosition = bgItem.anchoredPosition;
            startPosition = bgItem.anchoredPosition;
        }
    }

    #region Drag

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            return;
        }


        // Returns false when the screen point cannot be mapped onto the container's plane; such a
        // press is ignored.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(container, eventData.position,
                eventData.pressEventCamera, out startPosition))
        {
            return;
        }

        InputAxis = Vector2.zero;

        currentFingerID = eventData.pointerId;
        previousPosition = startPosition;


        // The later PointerDown = true assignments in both branches change nothing, since the
        // setter ignores equal values.
        PointerDown = true;
        if (bgItem && moveItem)
        {
            bgItem.anchoredPosition = startPosition;
            moveItem.anchoredPosition = Vector2.zero;
        }

        // Presses inside clickArea start a pending tap and are forwarded to the button at once.
        if (RectTransformUtility.RectangleContainsScreenPoint(clickArea,
                eventData.position,
                eventData.pressEventCamera))
        {
            dragDetectTimer = 0;
            pendingPointerDown = true;
            this.eventData = eventData;
            if (clickButton)
            {
                clickButton.OnPointerDown(eventData);
            }

            PointerDown = true;
        }
        else
        {
            PointerDown = true;
            this.eventData = null;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // With input disabled the release is handled for any pointer and still forwarded to the
        // button.
        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            if (bgItem)
            {
                bgItem.gameObject.SetActive(false);
                clickItem.gameObject.SetActive(true);
            }

            PointerDown = false;
            if (clickButton != null)
            {
                clickButton.OnPointerUp(eventData);
            }

            return;
        }

        if (eventData.pointerId != currentFingerID)
        {
            return;
        }

        InputAxis = Vector2.zero;

        enableResume = true;

        PointerDown = false;

        // Released while still pending, before any drag or the timeout, so the button receives a
        // click.
        if (pendingPointerDown)
        {
            clickButton.OnPointerClick(eventData);
            pendingPointerDown = false;
        }
        
        // The button always gets pointer-up here, whether or not a click was sent.
        clickButton.OnPointerUp(eventData);

        if (bgItem)
        {
            bgItem.gameObject.SetActive(false);
            clickItem.gameObject.SetActive(true);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            return;
        }

        if (eventData.pointerId != currentFingerID)
        {
            return;
        }

        // Any drag by the pressing finger ends the pending tap, so a later release sends no click.
        pendingPointerDown = false;

        if (!pointerDown)
            return;

        //Get position on touch
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container, eventData.position,
            eventData.pressEventCamera, out var position);

        var axis = position - startPosition;
        var distance = axis.magnitude;
        var direction = axis.normalized;

        ProcessIndicatorMovement(position, direction, distance);

        // Inside the dead zone the axis is zero, but the knob has already moved.
        if (distance < minMovement)
        {
            InputAxis = Vector2.zero;

            return;
        }

        // First drag past the dead zone swaps the click graphic for the joystick background.
        if (bgItem && !bgItem.gameObject.activeSelf)
        {
            bgItem.gameObject.SetActive(true);
            clickItem.gameObject.SetActive(false);
        }

        var clampedDistance = Mathf.Clamp(distance, minMovement, maxMovement);
        // Not normalized: the axis length equals the clamped distance. Example: minMovement 10,
        // maxMovement 110, distance 60 gives length 60; distance 200 gives 110.
        var normalizedDirection = direction * clampedDistance;

        if (axisOption == AxisOption.Horizontal)
        {
            normalizedDirection.y = 0;
        }
        else if (axisOption == AxisOption.Vertical)
        {
            normalizedDirection.x = 0;
        }

        InputAxis = normalizedDirection;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // OnPointerUp has already forwarded a tap as the click; the event system's click that
        // follows the release, tap or drag, is not forwarded again.
    }

    /// <summary>
    /// Ending a drag clears the pressed flag and pushes the zero-or-last axis with it, before
    /// OnPointerUp runs.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        PointerDown = false;
    }

    /// <summary>
    /// Hover is forwarded only when the pointer is inside clickArea.
    /// </summary>
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (clickButton != null &&
            RectTransformUtility.RectangleContainsScreenPoint(clickArea,
                eventData.position,
                eventData.pressEventCamera))
        {
            clickButton.OnPointerEnter(eventData);
        }
    }

    /// <summary>
    /// Also forwarded only inside clickArea, so leaving the area without leaving this object sends
    /// no exit.
    /// </summary>
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (clickButton != null &&
            RectTransformUtility.RectangleContainsScreenPoint(clickArea,
                eventData.position,
                eventData.pressEventCamera))
        {
            clickButton.OnPointerExit(eventData);
        }
    }

    #endregion
}
