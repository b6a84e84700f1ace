/*
 * Turns pointer presses and drags into a virtual joystick axis that is pushed into the data
 * context together with a pressed flag. OnPointerDown records a start point in container space,
 * OnDrag turns the offset from it into an axis of length 0 to 1 and moves the knob through
 * ProcessIndicatorMovement, and OnPointerUp or CancelInput zero the axis. InputAxis only stores
 * its value, so Update pushes it every frame while pressed and the PointerDown setter pushes it on
 * press and release. The Joysticker mode, itself bound from data, decides where the background
 * sits: at the press point and dragged along (Floating), in place (Fixed), or at a clamped press
 * point that eases back after release (FixedFloating).
 */
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Binder]
public class JoystickBinder
    : MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragHandler,
        IPointerClickHandler
{
    public enum AxisOption
    {
        Both = 0,
        Horizontal,
        Vertical
    }

    public string path;
    public string flagPath;
    public string floatPath;
    public AxisOption axisOption;
    public float minMovement;
    public float maxMovement;
    public RectTransform container;

    [Header("Anchor set be left bottom")]
    public RectTransform moveItem;
    public RectTransform bgItem;
    public float moveScale;
    public float bgMoveScale;
    public float maxMoveDistance;
    public float maxBgDistance;

    public float resumeTime;
    public Vector2 sensitivityValue;

    public Graphic normalInputArea;
    public Graphic fixedInputArea;

    /// <summary>
    /// Upper corner for the FixedFloating press point; the lower corner is minAnchoredPosition,
    /// taken from the background's starting spot in Start.
    /// </summary>
    public Vector2 maxAnchoredPosition;

    private Binding binding;
    private Binding flagBinding;
    private IDataContext dataContext;
    private Vector2 startPosition;

    private Vector2 inputAxis;
    private Timer timer;
    /// <summary>
    /// Where the knob eases back to after release: zero in Floating, otherwise the knob's position
    /// at Start.
    /// </summary>
    private Vector3 indicatorPosition;
    private Vector2 bgPosition;
    private bool enableResume;
    private Vector2 previousPosition;

    /// <summary>
    /// Only the pointer that pressed may release or drag the joystick; events from other pointers
    /// are ignored.
    /// </summary>
    private int currentFingerID;
    /// <summary>
    /// Background's position captured in Start; Cancel, mode changes and the FixedFloating
    /// ease-back return it here.
    /// </summary>
    private Vector2 bgOriginalPosition;
    private Vector2 minAnchoredPosition;

    private bool pointerDown;

    private GameInput.JoystickerMode joysticker;
    /// <summary>
    /// Set at the end of Start; until then CancelInput and the Joysticker setter do not restore
    /// bgOriginalPosition, which is not yet recorded.
    /// </summary>
    private bool init;

    public bool PointerDown
    {
        get { return pointerDown; }
        // The change guard means the flag and axis are pushed once per press or release, not on
        // repeated assignments.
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
        // Stores only; the value reaches the data context through Update while pressed or through
        // the PointerDown setter.
        set
        {
            if (inputAxis == value)
                return;
            inputAxis = value;
        }
    }

    public GameInput.JoystickerMode Joysticker
    {
        get { return joysticker; }
        // Changing mode first cancels any press, then shows the background except in Floating,
        // resets background and knob once Start has run, and swaps which input area takes
        // raycasts.
        set
        {
            if (joysticker == value)
                return;

            joysticker = value;
            CancelInput();
            bgItem.gameObject.SetActive(!(joysticker == GameInput.JoystickerMode.Floating));

            if (joysticker != GameInput.JoystickerMode.Floating && init)
            {
                bgItem.anchoredPosition = bgOriginalPosition;
                moveItem.anchoredPosition = Vector2.zero;
            }

            UpdateInputArea();
        }
    }

    private void Start()
    {
        // resumeTime sets how long the knob and background take to ease back after release.
        timer = new Timer(resumeTime);
        GameInput.Instance.CancelJoysticker += CancelInput;

        CreateBinding();

        if (joysticker != GameInput.JoystickerMode.Floating)
            bgItem.gameObject.SetActive(true);
        else
            bgItem.gameObject.SetActive(false);

        // Re-anchors the background to its parent's centre while keeping its world position, so
        // its anchoredPosition becomes an offset from that centre; that starting offset is the
        // FixedFloating lower clamp.
        var cachePosition = bgItem.position;
        bgItem.anchorMin = new Vector2(0.5f, 0.5f);
        bgItem.anchorMax = new Vector2(0.5f, 0.5f);
        bgItem.position = cachePosition;
        minAnchoredPosition = bgItem.anchoredPosition;

        indicatorPosition = joysticker == GameInput.JoystickerMode.Floating
            ? Vector2.zero
            : moveItem.anchoredPosition;
        bgPosition = bgItem ? bgItem.anchoredPosition : Vector2.zero;
        bgOriginalPosition = bgPosition;
        init = true;

        UpdateInputArea();
    }

    private void OnDestroy()
    {
        BindingUtility.RemoveBinding(binding, dataContext);
        if (GameInput.Instance)
            GameInput.Instance.CancelJoysticker -= CancelInput;
    }

    private void Update()
    {
        // Pushed every frame because the InputAxis setter does not push on its own.
        if (pointerDown)
            binding.UpdateSource();

        if (!enableResume || moveItem == null)
            return;

        // Each frame lerps from the current position toward the rest position with the timer's
        // normalized time as the factor, so the motion eases in as the timer advances.
        timer.Update();
        moveItem.anchoredPosition = Vector3.Lerp(
            moveItem.anchoredPosition,
            indicatorPosition,
            timer.NormalizedTime);

        if (joysticker == GameInput.JoystickerMode.Floating)
        {
            bgItem.anchoredPosition = Vector3.Lerp(bgItem.anchoredPosition,
                bgPosition,
                timer.NormalizedTime);
        }
        else if (joysticker == GameInput.JoystickerMode.FixedFloating)
        {
            bgItem.anchoredPosition = Vector3.Lerp(bgItem.anchoredPosition,
                bgOriginalPosition,
                timer.NormalizedTime);
        }


        // Once the timer ends it is reset for the next release and easing stops.
        if (timer.IsEnd)
        {
            timer.Reset();
            enableResume = false;
        }
    }

    /// <summary>
    /// Exactly one area receives raycasts: fixedInputArea in Fixed mode, normalInputArea in
    /// Floating and FixedFloating.
    /// </summary>
    private void UpdateInputArea()
    {
        if (joysticker == GameInput.JoystickerMode.Fixed)
        {
            fixedInputArea.raycastTarget = true;
            normalInputArea.raycastTarget = false;
        }
        else
        {
            fixedInputArea.raycastTarget = false;
            normalInputArea.raycastTarget = true;
        }
    }

    private void CreateBinding()
    {
        // Axis and flag are pushed from this component to the data; the mode binding is created
        // with the Binding's default mode and targets Joysticker.
        binding = new Binding(path, this, "InputAxis", Binding.BindingMode.OneWayToSource);
        binding.Flags = Binding.ControlFlags.ResetSourceValue;

        flagBinding = new Binding(flagPath, this, "PointerDown", Binding.BindingMode.OneWayToSource);
        flagBinding.Flags = Binding.ControlFlags.ResetSourceValue;

        var floatBinding = new Binding(floatPath, this, "Joysticker");

        // Finds the data context from the transform, registers all three bindings and returns the
        // context for removal in OnDestroy.
        BindingUtility.AddBinding(
            new System.Collections.Generic.List<IBinding>()
            {
                binding,
                flagBinding,
                floatBinding
            },
            transform, out dataContext);
    }

    /// <summary>
    /// Places the knob at the drag offset, capped at maxMoveDistance. In Floating mode, when the
    /// finger passes the cap the background is dragged so the knob sits on its rim under the
    /// finger, and the start point moves with it. Example: maxMoveDistance 100, start (0,0), finger
    /// (150,0): knob (100,0), background and new start (50,0). OnDrag has already measured this
    /// frame's axis from the old start; later drags measure from (50,0).
    /// </summary>
    private void ProcessIndicatorMovement(Vector2 currentPosition, Vector3 direction, float distance)
    {
        bool shift;

        float finalMoveScale = moveScale;


        Vector2 finalDirection;
        float finalDistance;

        // In Floating mode the offset is measured from previousPosition, which is updated with
        // startPosition at press and on each shift.
        if (joysticker == GameInput.JoystickerMode.Floating)
        {
            finalDirection = currentPosition - previousPosition;

            finalDistance = finalDirection.magnitude;
            if (finalDistance > 0f)
                finalDirection = finalDirection / finalDistance;
        }
        else
        {
            finalDirection = direction;
            finalDistance = distance;
        }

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

        // Fixed and FixedFloating only cap the knob; the background never follows the finger.
        if (shift && joysticker == GameInput.JoystickerMode.Floating)
        {
            var shiftDirection = distance * direction;
            var currentBG = currentPosition - moveItem.anchoredPosition;
            bgItem.anchoredPosition = currentBG;
            previousPosition = bgItem.anchoredPosition;
            startPosition = bgItem.anchoredPosition;
        }
    }

    /// <summary>
    /// Also runs when GameInput raises CancelJoysticker. Zeroes the axis and resets the visuals,
    /// then clears PointerDown last so the zero axis is pushed along with the released flag.
    /// </summary>
    private void CancelInput()
    {
        InputAxis = Vector2.zero;
        if (bgItem && joysticker == GameInput.JoystickerMode.Floating)
        {
            bgItem.gameObject.SetActive(false);
        }
        else
        {
            bgItem.gameObject.SetActive(true);
            if (init)
                bgItem.anchoredPosition = bgOriginalPosition;
            moveItem.anchoredPosition = Vector2.zero;
        }

        PointerDown = false;
    }

    /// <summary>
    /// Projects from's world position to the screen with no camera, then into to's local space.
    /// </summary>
    private Vector2 GetPoint(RectTransform from, RectTransform to)
    {
        var screenPoint = RectTransformUtility.WorldToScreenPoint(null, from.position);
        Vector2 result;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenPoint, null, out result);
        return result;
    }

    #region Drag 

    /// <summary>
    /// When input is disabled the press is ignored: the axis is zeroed and PointerDown stays false,
    /// so drags are ignored too.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            return;
        }

        InputAxis = Vector2.zero;

        if (joysticker == GameInput.JoystickerMode.Floating)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(container, eventData.position,
                eventData.pressEventCamera, out startPosition);
            previousPosition = startPosition;
            bgItem.anchoredPosition = startPosition;
            moveItem.anchoredPosition = Vector2.zero;
        }
        else if (joysticker == GameInput.JoystickerMode.Fixed)
        {
            // In Fixed mode the start point is the knob's current position in container space, not
            // the press point.
            startPosition = container.InverseTransformPoint(moveItem.position);
            previousPosition = startPosition;
            bgItem.anchoredPosition = bgPosition;
        }
        else if (joysticker == GameInput.JoystickerMode.FixedFloating)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(container, eventData.position,
                eventData.pressEventCamera, out startPosition);
            // Keeps the background inside the allowed box. Example: min (-300,-200), max (0,100),
            // press (50,-250) gives (0,-200).
            startPosition.x = Mathf.Clamp(startPosition.x, minAnchoredPosition.x, maxAnchoredPosition.x);
            startPosition.y = Mathf.Clamp(startPosition.y, minAnchoredPosition.y, maxAnchoredPosition.y);

            bgItem.anchoredPosition = startPosition;
            moveItem.anchoredPosition = Vector3.zero;

            previousPosition = startPosition;
        }

        // Stops any easing in progress so the press position is not pulled back toward rest.
        PointerDown = true;
        enableResume = false;
        currentFingerID = eventData.pointerId;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // With input disabled the release is handled for any pointer, clearing the axis and flag
        // even if another finger pressed.
        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            if (bgItem)
            {
                bgItem.gameObject.SetActive(!(joysticker == GameInput.JoystickerMode.Floating));
            }

            PointerDown = false;
            return;
        }

        if (eventData.pointerId != currentFingerID)
        {
            return;
        }

        InputAxis = Vector2.zero;
        if (bgItem && joysticker == GameInput.JoystickerMode.Floating)
        {
            bgItem.gameObject.SetActive(false);
        }

        PointerDown = false;
        // Only Fixed and FixedFloating ease back; Floating hides the background instead.
        if (joysticker != GameInput.JoystickerMode.Floating)
        {
            enableResume = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drags without an accepted press are ignored; disabled input zeroes the axis but leaves
        // the press active.
        if (!pointerDown)
            return;

        if (!GameInput.Instance.EnableInput)
        {
            InputAxis = Vector2.zero;
            return;
        }

        if (eventData.pointerId != currentFingerID)
        {
            return;
        }

        //Get position on touch
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container, eventData.position,
            eventData.pressEventCamera, out var position);

        var axis = position - startPosition;
        var distance = axis.magnitude;
        var direction = axis.normalized;

        // The knob follows the finger even inside the dead zone, before the axis is decided.
        ProcessIndicatorMovement(position, direction, distance);

        // Inside the dead zone the axis is zero.
        if (distance < minMovement)
        {
            InputAxis = Vector2.zero;

            return;
        }

        if (bgItem && !bgItem.gameObject.activeSelf)
        {
            bgItem.gameObject.SetActive(true);
        }

        // Maps the distance to 0..1. Example: minMovement 10, maxMovement 110, distance 60 gives
        // 0.5; direction (0.6,0.8) gives (0.3,0.4), and Horizontal gives (0.3,0). Distances beyond
        // 110 give 1. If both limits are equal, Mathf.InverseLerp returns 0, so the axis stays
        // zero.
        var clampedDistance = Mathf.Clamp(distance, minMovement, maxMovement);
        var normalized = Mathf.InverseLerp(minMovement, maxMovement, clampedDistance);


        var normalizedDirection = direction * normalized;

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
        if (!GameInput.Instance.EnableInput)
        {
            return;
        }
    }

    #endregion
}
