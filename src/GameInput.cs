/*
 * Collects keyboard and axis input, touch gestures and on-screen UI presses each frame, and turns
 * them into bit-flag sets of virtual buttons. Game code reads those sets through IsButtonDown,
 * IsButtonUp, IsButtonHold, GetButtonState and GetButtonRaw. Update saves the previous frame's set
 * and rebuilds the current one from the inputConfigs array. Swipe and tap events from TouchInput
 * write a separate swipe set, which LateUpdate rolls over. UI buttons reach the class through
 * bindable commands and the Holding* properties, and joystick vectors are pushed in through
 * JoystickInput and FireJoystickInput. Joystick mode and the fire-button switch are saved in
 * PlayerPrefs and restored in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Gravity.DataBinding;
using Gravity.ColorRoad;

/// <summary>
/// This class is designed to ease the implementation of input in a game. The
/// simple idea behind it is that the developer can define virtual buttons and
/// map them to the game so that the game's logic will not have to worry
/// about where the input is coming from. For example, there can be a
/// 'MoveUp' button that can be mapped to keyboard input, touch input (swiping up),
/// or even a UI button.
/// </summary>
public class GameInput : BindableMonoBehaviour
{
    /// Default game sensitivity percent value
    public const float defaultSensitivityValue = 50.0f;

    /// This is how the actions are defined in the game.
    /// Note that these are not tied to certain keys - keyboard or touch or whatever.
    /// Instead, we define the action here and map them to input source.
    [Flags]
    public enum VirtualButton
    {
        /// <summary>
        /// Each member is a single bit, so several buttons can be combined in one value. None is
        /// the empty set that the frame states are reset to.
        /// </summary>
        None = 0,

        // joystick input
        Horizontal = (1 << 0),
        Vertical = (1<<1),

        // joystick direction
        Up = (1<<2),
        Down = (1<<3),

        // normal Inputs
        Attack = (1<<4),        // normal attack
        SkillA = (1<<5),        // skill A
        SkillB = (1<<6),        // skill B
        AttackB = (1<<7),       // attack B

        // directional attack
        ShootX = (1<<8),       //  shootting Direction X axis
        ShootY = (1<<9),       //  shootting Direction Y axis
       
        Fire = (1<<10),        //  Fire
        SkillC = (1<<11),      //  skillC
        Roll = (1<<12),        //  Roll
    }

    /// This is basically a struct for the info about the input configuration.
    [Serializable]
    public class InputConfig
    {
        /// The game action (move up, move right, etc).
        public VirtualButton input;

        /// Axis input configuration.
        public AxisInput axisInput;

        /// Name of the input axis, only applicable if AxisInput is set to
        /// Negative or Positive.
        public string axisName;

        /// Touch swipe configuration.
        public SwipeInput swipeInput;

        /// The raw value, between 0 and 1, of the input.
        internal float axisRaw;

        /// Is the button currently held down.
        internal bool isDown;

        /// Which type of input was responsible for the press down?
        /// Only stored if the button was registered as 'Hold' input type.
        internal HoldInputSource inputSource;
    }

    /// <summary>
    /// Chooses how Update reads a config. Negative and Positive turn the sign of a raw axis into a
    /// press, and Button mirrors Input.GetButton each frame. Vector copies an axis or joystick
    /// value into axisRaw. Hold keeps isDown latched from a key's down event to its up event, or
    /// follows a UI hold flag.
    /// </summary>
    public enum AxisInput
    {
        None,
        Negative,
        Positive,
        Button,
        Vector,
        Hold
    }

    /// <summary>
    /// Matched against gestures from TouchInput. The four swipes are handled in HandleSwipe, and
    /// the two taps in HandleSingleTap and HandleDoubleTap.
    /// </summary>
    public enum SwipeInput
    {
        None,
        SwipeUp,
        SwipeDown,
        SwipeLeft,
        SwipeRight,
        SingleTap,
        DoubleTap,
    }

    /// <summary>
    /// Records which source latched a Hold config. A key release only clears a press that the key
    /// started, and a UI hold is only cleared when its Holding flag goes false.
    /// </summary>
    public enum HoldInputSource
    {
        None,
        UI,
        Key
    }

    /// <summary>
    /// Cycled with modulo 3 by ChangeInputMode, ChangeLeftInput and ChangeRightInput, so the count
    /// and order of members matter. The int value is what gets stored in PlayerPrefs.
    /// </summary>
    public enum JoystickerMode
    {
        Fixed,
        Floating,
        FixedFloating
    }

    /// <summary>
    /// IsCollectState reports true for any value other than Attack, including Interactable.
    /// </summary>
    public enum ButtonState
    {
        Attack,
        Collect,
        Interactable
    }

    // joystick movements
    public float holdMinTime = .1f;
    public float holdMaxTime = .2f;
    // Event
    public System.Action CancelJoysticker;
    // debug property
    public int windowID = 2;
    public Rect windowRect = new Rect(10f, 10f, 500f, 100f);
    public bool enableDebug;
    // define input configs
    public InputConfig[] inputConfigs;
    /// <summary>
    /// Awake subscribes to its events without a null check, so this must be assigned before Awake
    /// runs.
    /// </summary>
    public TouchInput touchInput;
    /// <summary>
    /// Replaced in Awake by the first EventSystem found in the scene. EnableUIInput switches it on
    /// and off.
    /// </summary>
    public UnityEngine.EventSystems.EventSystem eventSystem;
    public Action ChangeSensitivity;
    private JoystickerMode joysticker;

    // sensitivity
    private float sensitivityValue = defaultSensitivityValue;
    public float SensitivityValue
    {
        get { return sensitivityValue; }
        set
        {
            SetProperty(ref sensitivityValue,value);
        }
    }

    private bool enableUIInput;

    /// <summary>
    /// Turning the EventSystem off stops UI elements from receiving pointer events. The component
    /// is only written when its state differs, and an EventSystem must exist because eventSystem is
    /// used without a check.
    /// </summary>
    public bool EnableUIInput
    {
        get { return enableUIInput; }
        set
        {
            if (eventSystem.enabled != value)
            {
                eventSystem.enabled = value;
            }
            enableUIInput = value;
        }
    }

    private bool switchFireButton = false;

    /// <summary>
    /// Saved to PlayerPrefs as 1 or 0 only when SetProperty reports a change. GetSwitchFireFlag
    /// reads it back in Awake.
    /// </summary>
    public bool SwitchFireButton
    {
        get { return switchFireButton; }
        set
        {
            if (SetProperty(ref switchFireButton, value))
                PlayerPrefs.SetInt(SwitchFire, switchFireButton ? 1 : 0);
        }
    }

    /// <summary>
    /// Saved as the enum's int value only when SetProperty reports a change. GetJoystickerInputFlag
    /// reads it back in Awake.
    /// </summary>
    public JoystickerMode Joysticker
    {
        get { return joysticker; }
        set
        {
            if (SetProperty(ref joysticker, value))
                PlayerPrefs.SetInt(FloatInputMode, (int)joysticker);
        }
    }

    /// <summary>
    /// The Attack, Defend, Dash and Fire commands are created in Awake as RelayCommands that use
    /// AcceptInput as their can-execute check. Each one presses a single virtual button in
    /// currentButtonState.
    /// </summary>
    public ICommand AttackCommand { get; set; }
    public ICommand DefendCommand { get; set; }
    public ICommand DashCommand { get; set; }
    public ICommand AttackBCommand { get; set; }
    public ICommand FireCommand { get; set; }
    /// <summary>
    /// These cycle the joystick mode backward and forward, and they are created with no can-execute
    /// check.
    /// </summary>
    public ICommand LeftCommand { get; private set; }
    public ICommand RightCommand { get; private set; }


    /// <summary>
    /// Update moves this into lastButtonState and clears it before rebuilding it. A press added
    /// outside Update, such as by a command or SetButtonState, stays visible until the next Update.
    /// </summary>
    private VirtualButton currentButtonState = VirtualButton.None;
    private VirtualButton lastButtonState = VirtualButton.None;
    /// <summary>
    /// Gesture presses are kept apart from currentButtonState because they roll over in LateUpdate
    /// instead of Update. A swipe raised during the frame's updates therefore survives to the end
    /// of that frame.
    /// </summary>
    private VirtualButton currentSwipeState = VirtualButton.None;
    private VirtualButton lastSwipeState = VirtualButton.None;
    /// <summary>
    /// Defaults to false, so nothing is registered or reported until EnableInput or the inspector
    /// turns it on.
    /// </summary>
    [SerializeField]
    private bool enableInput = false;

    // joysticker input
    private Vector2 joystickInput;
    /// <summary>
    /// While true, Update takes the Horizontal and Vertical Vector axes from joystickInput instead
    /// of the input axis. isFireJoyinput does the same for ShootX and ShootY.
    /// </summary>
    private bool isJoyinput;
    private Vector2 fireJoystickInput;
    private bool isFireJoyinput;

    /// <summary>
    /// Set by UI hold buttons through the Holding* properties and read by UpdateUIButtonHoldState
    /// each frame.
    /// </summary>
    private bool holdingDefense;
    private bool holdingAttack;
    private bool holdingAttackB;
    private bool holdingFire;

    /// <summary>
    /// Set in Awake, cleared in OnDisable, and looked up again on demand by Instance.
    /// </summary>
    private static GameInput instance;

    private ButtonState collectState;


    /// <summary>
    /// PlayerPrefs keys for the saved joystick mode and fire-button switch.
    /// </summary>
    public const string FloatInputMode = "FloatJoysticker";
    public const string SwitchFire = "SwitchFire";

    /// <summary>
    /// When the cache is empty, such as after OnDisable, it searches the scene. Unity's overloaded
    /// bool test also treats a destroyed object as missing. It logs a message and returns null if
    /// no GameInput exists.
    /// </summary>
    public static GameInput Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(GameInput)) as GameInput;

                if (!instance)
                    Debug.Log("Can not find GameInput instance");
            }
            return instance;
        }
    }

    #region joysticker

    /// <summary>
    /// Update uses up each component by copying it into the matching config's axisRaw and then
    /// zeroing it. The joystick must write a value every frame to keep the axis non-zero. For
    /// example, (0.6, -0.2) gives Horizontal 0.6 and Vertical -0.2 for one frame, then 0 after
    /// that.
    /// </summary>
    public Vector2 JoystickInput
    {
        get { return joystickInput; }
        set
        {
            SetProperty(ref joystickInput, value);
        }
    }

    public bool IsJoyinput
    {
        get { return isJoyinput; }
        set
        {
            SetProperty(ref isJoyinput, value);
        }
    }

    public Vector2 FireJoystickInput
    {
        get { return fireJoystickInput; }
        set
        {
            SetProperty(ref fireJoystickInput, value);
        }
    }

    public bool IsFireJoyinput
    {
        get { return isFireJoyinput; }
        set
        {
            SetProperty(ref isFireJoyinput, value);
        }
    }

    #endregion

    /// <summary>
    /// Setting this true marks every SkillB config as UI-sourced, so UpdateUIButtonHoldState takes
    /// over from the key path on the next Update. Setting it false leaves the source alone, so that
    /// method sees the false flag, releases the button and resets the source to None.
    /// </summary>
    public bool HoldingDefense
    {
        get { return holdingDefense; }
        set
        {
            SetProperty(ref holdingDefense, value);
            if (!holdingDefense)
                return;

            for (int i = 0; i < inputConfigs.Length; i++)
            {
                InputConfig config = inputConfigs[i];
                if (config.input == VirtualButton.SkillB)
                {
                    config.inputSource = HoldInputSource.UI;
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as HoldingDefense, applied to Attack configs.
    /// </summary>
    public bool HoldingAttack
    {
        get { return holdingAttack; }
        set
        {
            SetProperty(ref holdingAttack, value);
            if (!holdingAttack)
                return;

            for (int i = 0; i < inputConfigs.Length; i++)
            {
                InputConfig config = inputConfigs[i];
                if (config.input == VirtualButton.Attack)
                {
                    config.inputSource = HoldInputSource.UI;
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as HoldingDefense, applied to AttackB configs.
    /// </summary>
    public bool HoldingAttackB
    {
        get { return holdingAttackB; }
        set
        {
            SetProperty(ref holdingAttackB, value);
            if (!holdingAttackB)
                return;

            for (int i = 0; i < inputConfigs.Length; i++)
            {
                InputConfig config = inputConfigs[i];
                if (config.input == VirtualButton.AttackB)
                {
                    config.inputSource = HoldInputSource.UI;
                }
            }
        }
    }


    /// <summary>
    /// Same pattern as HoldingDefense, applied to Fire configs.
    /// </summary>
    public bool HoldingFire
    {
        get { return holdingFire; }
        set
        {
            SetProperty(ref holdingFire, value);
            if (!holdingFire)
                return;

            for (int i = 0; i < inputConfigs.Length; i++)
            {
                InputConfig config = inputConfigs[i];
                if (config.input == VirtualButton.Fire)
                {
                    config.inputSource = HoldInputSource.UI;
                }
            }
        }
    }

    /// <summary>
    /// IsCollectState is derived from this field, so its change is raised here as well.
    /// </summary>
    public ButtonState CollectState
    {
        get { return collectState; }
        set
        {
            SetProperty(ref collectState, value);
            NotifyPropertyChanged("IsCollectState");
        }
    }

    /// <summary>
    /// True maps to Collect and false to Attack, so Interactable cannot be set this way. The field
    /// is written directly, so both notifications are raised by hand.
    /// </summary>
    public bool IsCollectState
    {
        get { return collectState != ButtonState.Attack; }
        set
        {
            if (value)
                collectState = ButtonState.Collect;
            else
                collectState = ButtonState.Attack;
            NotifyPropertyChanged("CollectState");
            NotifyPropertyChanged("IsCollectState");
        }
    }

    /// <summary>
    /// Has no backing field and is looked up by the current mode's enum name each time.
    /// ChangeLeftInput and ChangeRightInput therefore raise its change notification themselves.
    /// </summary>
    public string JoystickerName
    {
        get
        {
            return GameDataSet.Instance.GetHintText(joysticker.ToString());
        }
    }

    /// <summary>
    /// A plain accessor with no change notification. SetButton and every query method check this
    /// flag.
    /// </summary>
    public bool EnableInput
    {
        get { return enableInput; }
        set { enableInput = value; }
    }

    /// <summary>
    /// Clearing the cache makes Instance search the scene again instead of returning a disabled
    /// component.
    /// </summary>
    private void OnDisable()
    {
        instance = null;
    }

    private void Awake()
    {
        instance = this;
        eventSystem = GameObject.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();

        // Gesture events write into currentSwipeState. They are removed again in OnDestroy.
        touchInput.OnSwipe += HandleSwipe;
        touchInput.OnDoubleTap += HandleDoubleTap;
        touchInput.OnSingleTap += HandleSingleTap;

        // button command
        AttackCommand = new RelayCommand(()=>
        {
            SetButton(VirtualButton.Attack, true, ref currentButtonState);
        }, AcceptInput);
        DefendCommand = new RelayCommand(() =>
        {
            SetButton(VirtualButton.SkillB, true, ref currentButtonState);
        }, AcceptInput);
        DashCommand = new RelayCommand(() =>
        {
            SetButton(VirtualButton.SkillA, true, ref currentButtonState);
        }, AcceptInput);
        FireCommand = new RelayCommand(() =>
        {
            SetButton(VirtualButton.Fire, true, ref currentButtonState);
        }, AcceptInput);

        // side command
        LeftCommand = new RelayCommand(ChangeLeftInput, null);
        RightCommand = new RelayCommand(ChangeRightInput, null);

        // restore saved input settings
        joysticker = GetJoystickerInputFlag();
        // The fields are assigned directly instead of through the properties, so restoring them
        // does not write the values back to PlayerPrefs.
        switchFireButton = GetSwitchFireFlag();
        // Registers this object as a binding source named "GameInput". OnDestroy removes it.
        BindingManager.Instance.AddSource(this, "GameInput");
    }

    private void OnDestroy()
    {
        touchInput.OnSwipe -= HandleSwipe;
        touchInput.OnDoubleTap -= HandleDoubleTap;
        touchInput.OnSingleTap -= HandleSingleTap;
        BindingManager.Instance.RemoveSource(this);
    }

    private void Update()
    {
        // The previous frame's set must be saved before clearing, because IsButtonDown, IsButtonUp
        // and IsButtonHold compare the two sets.
        lastButtonState = currentButtonState;
        currentButtonState = VirtualButton.None;

        for (int i = 0; i < inputConfigs.Length; i++)
        {
            InputConfig config = inputConfigs[i];

            // Handle negative/positive axis
            if (config.axisInput == AxisInput.Negative ||
            config.axisInput == AxisInput.Positive ||
            config.axisInput == AxisInput.Vector)
            {
                // The axis name must exist in the Input Manager, because Input.GetAxisRaw throws
                // for unknown names. It is also read for Vector configs.
                float axis = Input.GetAxisRaw(config.axisName);
                // Only the sign matters here. A Negative config with axis -0.3 presses the button,
                // and axis 0 leaves it unpressed.
                if ((config.axisInput == AxisInput.Negative && axis < 0) ||
                (config.axisInput == AxisInput.Positive && axis > 0))
                {
                    SetButton(config.input, true, ref currentButtonState);
                }
                else if (config.axisInput == AxisInput.Vector &&
                        (config.input == VirtualButton.Horizontal || config.input == VirtualButton.Vertical))
                {
                    // The joystick value is used in place of the axis. The continue skips the
                    // remaining checks, none of which apply to a Vector config.
                    if (isJoyinput)
                    {
                        if (config.input == VirtualButton.Horizontal)
                        {
                            config.axisRaw = joystickInput.x;
                            joystickInput.x = 0;
                            continue;
                        }
                        else if (config.input == VirtualButton.Vertical)
                        {
                            config.axisRaw = joystickInput.y;
                            joystickInput.y = 0;
                            continue;
                        }
                    }
                    else
                        config.axisRaw = axis;
                }
                else if (config.axisInput == AxisInput.Vector &&
                        (config.input == VirtualButton.ShootX || config.input == VirtualButton.ShootY))
                {
                    if (isFireJoyinput)
                    {
                        if (config.input == VirtualButton.ShootX)
                        {
                            config.axisRaw = fireJoystickInput.x;
                            fireJoystickInput.x = 0;
                        }
                        else if (config.input == VirtualButton.ShootY)
                        {
                            config.axisRaw = fireJoystickInput.y;
                            fireJoystickInput.y = 0;
                        }
                    }
                    else
                        config.axisRaw = axis;
                }
            }

            // Handle normal press button type (raw)
            if (config.axisInput == AxisInput.Button && Input.GetButton(config.axisName))
            {
                // Button configs are pressed again every frame the key is held, because
                // currentButtonState was cleared at the top of Update.
                SetButton(config.input, true, ref currentButtonState);
            }

            // handle UI hold type button
            if (config.axisInput == AxisInput.Hold)
            {
                // A UI hold takes priority. While it holds, the keyboard path for this config is
                // skipped.
                if (UpdateUIButtonHoldState(config))
                    continue;

                // Handle hold type button
                if (Input.GetButtonDown(config.axisName))
                {
                    // The key latches isDown until its own release. A UI hold that ends does not
                    // clear it.
                    config.isDown = true;
                    config.inputSource = HoldInputSource.Key;
                }
                else if (config.inputSource == HoldInputSource.Key &&
                         Input.GetButtonUp(config.axisName) && config.isDown)
                {
                    config.isDown = false;
                    config.inputSource = HoldInputSource.None;
                }

                // Applied every frame because the state was cleared at the top of Update. A false
                // isDown just leaves the bit clear.
                SetButton(config.input, config.isDown, ref currentButtonState);
            }
        }
    }

    /// <summary>
    /// Can-execute check for the button commands, so commands do nothing while input is disabled.
    /// </summary>
    bool AcceptInput()
    {
        return enableInput;
    }

    /// <summary>
    /// Acts only on SkillB, AttackB, Attack and Fire configs whose source is UI, which the Holding*
    /// setters mark. It returns true while the flag is held, so the caller skips the keyboard path.
    /// When the flag is false, it clears isDown and the source and returns false, so the key path
    /// can run in the same frame.
    /// </summary>
    bool UpdateUIButtonHoldState(InputConfig item)
    {
        if (item.inputSource == HoldInputSource.UI && item.input == VirtualButton.SkillB)
        {
            SetButton(item.input, holdingDefense, ref currentButtonState);
            item.isDown = holdingDefense;
            if (holdingDefense)
            {
                item.inputSource = HoldInputSource.UI;
                return true;
            }
            else
                item.inputSource = HoldInputSource.None;
        }
        if (item.inputSource == HoldInputSource.UI && item.input == VirtualButton.AttackB)
        {
            SetButton(item.input, holdingAttackB, ref currentButtonState);
            item.isDown = holdingAttackB;
            if (holdingAttackB)
            {
                item.inputSource = HoldInputSource.UI;
                return true;
            }
            else
                item.inputSource = HoldInputSource.None;
        }
        if (item.inputSource == HoldInputSource.UI && item.input == VirtualButton.Attack)
        {
            SetButton(item.input, holdingAttack, ref currentButtonState);
            item.isDown = holdingAttack;
            if (holdingAttack)
            {
                item.inputSource = HoldInputSource.UI;
                return true;
            }
            else
                item.inputSource = HoldInputSource.None;
        }
        if (item.inputSource == HoldInputSource.UI && item.input == VirtualButton.Fire)
        {
            SetButton(item.input, holdingFire, ref currentButtonState);
            item.isDown = holdingFire;
            if (holdingFire)
            {
                item.inputSource = HoldInputSource.UI;
                return true;
            }
            else
                item.inputSource = HoldInputSource.None;
        }
        return false;
    }

    /// <summary>
    /// Swipe presses last one frame. A swipe in frame N makes IsButtonDown true during N. After
    /// this runs, lastSwipeState holds it, so IsButtonUp is true during N+1, and the next roll-over
    /// clears both.
    /// </summary>
    private void LateUpdate()
    {
        lastSwipeState = currentSwipeState;
        currentSwipeState = VirtualButton.None;
    }

    /// <summary>
    /// A press ORs the bit in and a release masks it out. While input is disabled, nothing is
    /// recorded.
    /// </summary>
    private void SetButton(VirtualButton button, bool pressed, ref VirtualButton state)
    {
        if (!enableInput)
            return;

        if (pressed)
            state |= button;
        else
            state &= ~button;
    }

    /// <summary>
    /// The release argument is written straight into isDown, so true marks the button held. The
    /// method returns at the first matching config that is already in the requested state.
    /// </summary>
    private void SetButtonHoldState(VirtualButton button, bool release)
    {
        if (!enableInput)
            return;

        for (int i = 0; i < inputConfigs.Length; i++)
        {
            InputConfig config = inputConfigs[i];
            if (config.input == button)
            {
                if (config.isDown == release)
                    return;
                else
                    config.isDown = release;
                SetButton(config.input, config.isDown, ref currentButtonState);
            }
        }
    }

    /// <summary>
    /// The None check stops a None swipe from matching configs that have no gesture assigned.
    /// </summary>
    private void HandleSwipe(TouchInput.SwipeDirection direction)
    {
        SwipeInput swipeInput = ConvertToSwipeInput(direction);
        foreach (InputConfig config in inputConfigs)
        {
            if (config.swipeInput != SwipeInput.None &&
             config.swipeInput == swipeInput)
                SetButton(config.input, true, ref currentSwipeState);
        }
    }

    private void HandleSingleTap()
    {
        foreach (InputConfig config in inputConfigs)
        {
            if (config.swipeInput == SwipeInput.SingleTap)
                SetButton(config.input, true, ref currentSwipeState);
        }
    }

    private void HandleDoubleTap()
    {
        foreach (InputConfig config in inputConfigs)
        {
            if (config.swipeInput == SwipeInput.DoubleTap)
                SetButton(config.input, true, ref currentSwipeState);
        }
    }

    /// <summary>
    /// Directions without a mapping log an error and fall through to None.
    /// </summary>
    private SwipeInput ConvertToSwipeInput(TouchInput.SwipeDirection direction)
    {
        SwipeInput input = SwipeInput.None;
        switch (direction)
        {
            case TouchInput.SwipeDirection.Up: input = SwipeInput.SwipeUp; break;
            case TouchInput.SwipeDirection.Down: input = SwipeInput.SwipeDown; break;
            case TouchInput.SwipeDirection.Left: input = SwipeInput.SwipeLeft; break;
            case TouchInput.SwipeDirection.Right: input = SwipeInput.SwipeRight; break;
            case TouchInput.SwipeDirection.None: input = SwipeInput.None; break;
            default:
                Debug.LogError("Unhandled swipe direction " + direction); break;
        }
        return input;
    }

    /// <summary>
    /// Falls back to Fixed when nothing is saved, and otherwise casts the stored int back to the
    /// enum.
    /// </summary>
    private JoystickerMode GetJoystickerInputFlag()
    {
        if (!PlayerPrefs.HasKey(FloatInputMode))
        {
            return JoystickerMode.Fixed;
        }
        else
        {
            return (JoystickerMode)PlayerPrefs.GetInt(FloatInputMode);
        }
    }

    /// <summary>
    /// Only a stored 1 counts as true.
    /// </summary>
    private bool GetSwitchFireFlag()
    {
        if (!PlayerPrefs.HasKey(SwitchFire))
        {
            return false;
        }
        else
        {
            return PlayerPrefs.GetInt(SwitchFire) == 1;
        }
    }



    #region Public API

    /// <summary>
    /// Sets the input button state. This is useful if you want to override the
    /// button state in a script. For example, AI controlled player may have a
    /// routine that just calls SetButtonState(Attack) every for a certain time.
    /// AI will not have to generate a fake input mapping; instead, it can
    /// simply set the state.
    /// </summary>
    /// <param name="button">Button.</param>
    public void SetButtonState(VirtualButton button)
    {
        // This is a single-frame press because the next Update clears it. To keep it held, call
        // this every frame.
        SetButton(button, true, ref currentButtonState);
    }

    /// <summary>
    /// Gets the raw value of the input.
    /// </summary>
    /// <returns>The button raw.</returns>
    /// <param name="button">Button.</param>
    public float GetButtonRaw(VirtualButton button)
    {
        // Returns the axisRaw of the first config for this button. Update only writes it for
        // Vector configs. It returns 0 when input is disabled or no config matches.
        if (!enableInput)
            return 0;

        for (int i = 0; i < inputConfigs.Length; i++)
        {
            if (inputConfigs[i].input == button)
                return inputConfigs[i].axisRaw;
        }
        return 0;
    }

    /// <summary>
    /// Is the button currently being held down?
    /// </summary>
    /// <returns><c>true</c> if this instance is button hold the specified button; otherwise, <c>false</c>.</returns>
    /// <param name="button">Button.</param>
    public bool GetButtonState(VirtualButton button)
    {
        // Reads isDown from the first matching config. Update sets isDown only for Hold configs.
        if (!enableInput)
            return false;

        for (int i = 0; i < inputConfigs.Length; i++)
        {
            if (inputConfigs[i].input == button)
                return inputConfigs[i].isDown;
        }
        return false;
    }

    /// <summary>
    /// Returns true if the button was pressed this frame.
    /// </summary>
    /// <returns><c>true</c>, if button down was ised, <c>false</c> otherwise.</returns>
    /// <param name="button">Button.</param>
    public bool IsButtonDown(VirtualButton button)
    {
        if (!enableInput)
            return false;

        // A rising edge in either the button set or the swipe set. With a combined mask, it is
        // true when none of the bits were set last frame and any of them are set now.
        return
        (((lastButtonState & button) == 0 && (currentButtonState & button) != 0) ||
                ((lastSwipeState & button) == 0 && (currentSwipeState & button) != 0));
    }

    /// <summary>
    /// Returns true if the button was released this frame.
    /// </summary>
    /// <returns><c>true</c>, if button up was ised, <c>false</c> otherwise.</returns>
    /// <param name="button">Button.</param>
    public bool IsButtonUp(VirtualButton button)
    {
        if (!enableInput)
            return false;

        // A falling edge in either set. For example, a bit that was set last frame and is clear in
        // this frame's rebuild reports true.
        return (((lastButtonState & button) != 0 && (currentButtonState & button) == 0)
                || ((lastSwipeState & button) != 0 && (currentSwipeState & button) == 0));
    }

    /// <summary>
    /// Is the button being held down?
    /// You can also use GetButtonState.
    /// </summary>
    /// <returns><c>true</c> if this instance is button hold the specified button; otherwise, <c>false</c>.</returns>
    /// <param name="button">Button.</param>
    public bool IsButtonHold(VirtualButton button)
    {
        if (!enableInput)
            return false;

        // The bit is set in both frames of either set. A button pressed only on its first frame is
        // reported by IsButtonDown, not by this.
        return (((lastButtonState & button) != 0 && (currentButtonState & button) != 0)
                || ((lastSwipeState & button) != 0 && (currentSwipeState & button) != 0));
    }

    /// <summary>
    /// Raises CancelJoysticker, clears this frame's button set, and drops the Attack and Fire hold
    /// flags. It also resets the source and isDown of every config.
    /// </summary>
    public void CancelAllJoystickerInput()
    {
        if (CancelJoysticker != null)
        {
            CancelJoysticker();
        }
        currentButtonState = VirtualButton.None;
        HoldingAttack = false;
        HoldingFire = false;
        foreach (var config in inputConfigs)
        {
            config.inputSource = HoldInputSource.None;
            config.isDown = false;
        }
    }
    [ContextMenu("Change Input")]
    public void ChangeInputMode()
    {
        // Steps forward and wraps. For example, FixedFloating (2) becomes 3 % 3 = 0, which is
        // Fixed.
        var joystickerMode = ((int)joysticker) + 1;
        this.Joysticker = (JoystickerMode)(joystickerMode % 3);
    }

    private void ChangeLeftInput()
    {
        // Adding 2 modulo 3 steps one mode back without going negative. For example, Fixed (0)
        // becomes 2, which is FixedFloating, and Floating (1) becomes 0.
        var mode = (uint)joysticker;
        mode += 2;
        this.Joysticker = (JoystickerMode)(mode % 3);
        NotifyPropertyChanged("JoystickerName");
    }

    private void ChangeRightInput()
    {
        // Steps one mode forward and wraps from FixedFloating to Fixed.
        var mode = (uint)joysticker;
        mode++;
        this.Joysticker = (JoystickerMode)(mode % 3);
        NotifyPropertyChanged("JoystickerName");
    }

    #endregion
}
