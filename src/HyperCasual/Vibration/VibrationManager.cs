/*
 * Gives haptic feedback by type and keeps one on/off flag saved on the device through IOUtility's
 * encrypted PlayerPrefs helpers. Init must run once to load that flag, with enableDefault as the
 * default. Until then Enable is false and Vibrate does nothing. Vibrate checks the flag, then
 * IsSetType, then plays a fixed duration or array through AndroidHapticFeedback, or
 * Handheld.Vibrate for UnityVibrate. SetEnable writes the flag and updates Enable at once, so the
 * choice lasts across launches.
 */
using UnityEngine;
using IOUtility = HyperCasual.User.Platforms.IOUtility;

namespace HyperCasual.Vibration
{
    /// <summary>
    /// VibrationManager is a module class for controlling haptic feedback(vibration).
    /// Use SettingsObject to access from anywhere.
    /// </summary>
    public class VibrationManager : SettingsObject<VibrationManager>, IInitializable
    {
        /// <summary>
        /// PlayerPrefs key for the saved flag. SetEnable writes it and Init reads it, so renaming
        /// it drops the choice already stored on devices.
        /// </summary>
        private const string VibrationKey = "Vibration";

        /// <summary>
        /// The values are given explicitly, so reordering the entries keeps their numbers.
        /// IsSetType and Vibrate must each handle every member, because IsSetType returns false for
        /// an unhandled one.
        /// </summary>
        public enum VibrationType
        {
            SelectionChange = 0,
            ImpactLight = 1,
            ImpactMedium = 2,
            ImpactHeavy = 3,
            NotificationSuccess = 4,
            NotificationWarning = 5,
            NotificationFailure = 6,
            UnityVibrate = 7
        }

        /// <summary>
        /// This flag represents the use of haptic feedback. 
        /// You can also use "SetEnable" to set the behavior.
        /// </summary>
        public bool Enable { get; private set; }

        /// <summary>
        /// Passed as the default value to LoadEncryptedBool in Init. It only affects Enable through
        /// that call.
        /// </summary>
        [SerializeField] private bool enableDefault = true;

        /// <summary>
        /// Per-type switches edited in the Inspector. IsSetType maps each type to its own switch,
        /// and UnityVibrate has no switch at all.
        /// </summary>
        [Space, SerializeField] private bool selectionChange = true;
        [SerializeField] private bool impactLight = true;
        [SerializeField] private bool impactMedium = true;
        [SerializeField] private bool impactHeavy = true;
        [SerializeField] private bool notificationSuccess = true;
        [SerializeField] private bool notificationWarning = true;
        [SerializeField] private bool notificationFailure = true;

        [Space, SerializeField]
        private bool isVibratingOnNonSupportedHapticFeedback = false;

        // ---- Vibrate Android & iOS specific haptic type
        // ---- The measurement unit of durations and patterns is millisecond.

        #region AndroidDurationSettings

        private const long DurationForSelectionChange = 15L;
        /// <summary>
        /// Impact durations grow with strength, 20, 30 and 40 ms, after the 15 ms used for a
        /// selection change.
        /// </summary>
        private const long DurationForImpactLight = 20L;
        private const long DurationForImpactMedium = 30L;
        private const long DurationForImpactHeavy = 40L;

        #endregion

        #region AndroidPatternSettings

        /// <summary>
        /// Notification types play a whole array instead of one duration. Success and warning
        /// differ only in the third entry (60 vs 120), and failure adds two more entries (50, 20).
        /// </summary>
        private static readonly long[] PatternForNotificationSuccess = new long[] {0L, 15L, 60L, 15L};
        private static readonly long[] PatternForNotificationWarning = new long[] {0L, 15L, 120L, 15L};
        private static readonly long[] PatternForNotificationFailure = new long[] {0L, 15L, 50L, 15L, 50L, 20L};

        #endregion

        /// <summary>
        /// Set enable haptic feedback or not.
        /// This method will be save setting on the device.
        /// </summary>
        /// <param name="enable"></param>
        public void SetEnable(bool enable)
        {
            // Saving first and then setting Enable keeps the stored flag equal to the live one.
            // Init reads this value back on the next launch.
            IOUtility.PlayerPrefs.SaveEncryptedBool(VibrationKey, enable);
            Enable = enable;
        }

        /// <summary>
        /// Check supported or not for haptic feedback.
        /// </summary>
        /// <returns></returns>
        public static bool IsSupported() => true;

        /// <summary>
        /// This method must be called once to use VibrationManager.
        /// </summary>
        public void Init()
        {
            // Repeated calls return at once, so the flag is read from the device only on the first
            // call.
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;

            // load enable flag
            Enable = IOUtility.PlayerPrefs.LoadEncryptedBool(VibrationKey, enableDefault);
        }

        /// <summary>
        /// Vibrate according to the specified haptic feedback type.
        /// You can also set the behavior for each haptic feedback type from the inspector.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>If you can performance vibration returns true.</returns>
        public bool Vibrate(VibrationType type)
        {
            // Enable is false before Init and after SetEnable(false), so no vibration happens and
            // false is returned.
            if (!Enable)
            {
                return false;
            }

            // Rejects a type whose switch is off.
            if (!IsSetType(type))
            {
                return false;
            }

            // use Android's generic vibration feature
        switch (type)
            {
                // These flag tests repeat what IsSetType already checked.
                case VibrationType.SelectionChange:
                    if (selectionChange)
                    {
                        AndroidHapticFeedback.Vibrate(DurationForSelectionChange);
                    }

                    break;
                case VibrationType.ImpactLight:
                    if (impactLight)
                    {
                        AndroidHapticFeedback.Vibrate(DurationForImpactLight);
                    }

                    break;
                case VibrationType.ImpactMedium:
                    if (impactMedium)
                    {
                        AndroidHapticFeedback.Vibrate(DurationForImpactMedium);
                    }

                    break;
                case VibrationType.ImpactHeavy:
                    if (impactHeavy)
                    {
                        AndroidHapticFeedback.Vibrate(DurationForImpactHeavy);
                    }

                    break;
                case VibrationType.NotificationSuccess:
                    if (notificationSuccess)
                    {
                        AndroidHapticFeedback.Vibrate(PatternForNotificationSuccess, -1);
                    }

                    break;
                case VibrationType.NotificationWarning:
                    if (notificationWarning)
                    {
                        AndroidHapticFeedback.Vibrate(PatternForNotificationWarning, -1);
                    }

                    break;
                case VibrationType.NotificationFailure:
                    if (notificationFailure)
                    {
                        AndroidHapticFeedback.Vibrate(PatternForNotificationFailure, -1);
                    }

                    break;
            // No per-type switch applies here, only Enable.
            case VibrationType.UnityVibrate:
                    // use Unity's vibration
                    Handheld.Vibrate();
                    break;
            }

            // True means both checks passed, not that a vibration was played.
            return true;
        }

        /// <summary>
        /// Maps a type to its switch. UnityVibrate is always set, and a value outside the enum
        /// falls through to false.
        /// </summary>
        private bool IsSetType(VibrationType type)
        {
            var isSet = false;

            switch (type)
            {
                case VibrationType.SelectionChange:
                    isSet = selectionChange;
                    break;
                case VibrationType.ImpactLight:
                    isSet = impactLight;
                    break;
                case VibrationType.ImpactMedium:
                    isSet = impactMedium;
                    break;
                case VibrationType.ImpactHeavy:
                    isSet = impactHeavy;
                    break;
                case VibrationType.NotificationSuccess:
                    isSet = notificationSuccess;
                    break;
                case VibrationType.NotificationWarning:
                    isSet = notificationWarning;
                    break;
                case VibrationType.NotificationFailure:
                    isSet = notificationFailure;
                    break;
                case VibrationType.UnityVibrate:
                    isSet = true;
                    break;
            }

            return isSet;
        }

    }
}
