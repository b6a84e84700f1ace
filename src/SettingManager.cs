/*
 * Loads and persists player settings from the SnowballSetting store and exposes them as reactive
 * properties for the settings screen. Vibration changes are passed to the vibration manager and
 * saved at once, while the other feature flags and the interstitial interval are fixed fields.
 */
using UnityEngine;
using HyperCasual.Storages;
using HyperCasual.Vibration;
using UniRx;

public class SettingManager : HyperCasual.SingletonMonoBehaviour<SettingManager>
{
    [ContextMenu("DeleteSettingData")]
    public void DeleteSetting()
    {
        KeyValueStore.Get("SnowballSetting").RemoveAll();
    }

    static class Keys
    {
        /// <summary>
        /// These keys live in the SnowballSetting store, apart from the score store.
        /// </summary>
        public static string vibration = "Exp";
        public static string renderQuality = "Rank";
    }

    KeyValueStore store;
    bool isFetchedRemoteConfigFirst;

    public ReactiveProperty<bool> RPEnableVibration = new ReactiveProperty<bool>(true);
    public ReactiveProperty<int> RPRenderQuality = new ReactiveProperty<int>();

    public bool enableSnowballBounce = false;
    public bool enableBreakField = false;
    bool enablePrevLifeSaverReward = true;
    bool enableCollectName = true;
    bool enableMatchingUI = true;
    bool enableKillCameraResult = true;
    int intersticialSec = 30;

    public bool EnableSnowballBounce { get => enableSnowballBounce; }
    public bool EnableBreakField { get => enableBreakField; }
    public bool EnablePrevLifeSaverReward { get => enablePrevLifeSaverReward; }
    public bool EnableCollectName { get => enableCollectName; }
    public bool EnableMatchingUI { get => enableMatchingUI; }
    public bool EnableKillCameraResult { get => enableKillCameraResult; }
    public float IntersticialSec { get => intersticialSec; }
    void Awake()
    {
        store = KeyValueStore.Get("SnowballSetting");

        // A missing key means vibration is on; a missing quality key means 0.
        RPEnableVibration.Value = !store.HasKey(Keys.vibration) || store.GetBool(Keys.vibration);
        RPRenderQuality.Value = !store.HasKey(Keys.renderQuality) ? 0 : store.GetInt(Keys.renderQuality);

        // A UniRx ReactiveProperty emits its current value on subscribe, so this also applies and
        // saves the loaded setting during Awake.
        RPEnableVibration.Subscribe(state =>
        {
            VibrationManager.Instance.SetEnable(state);

            store.Set(Keys.vibration, state);
            store.Save();
        });
        RPRenderQuality.Subscribe(_ =>
        {
        });
    }

    public static void LogFirebaseInstanceID()
    {

    }
}
