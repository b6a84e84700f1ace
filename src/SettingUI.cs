/*
 * Shows the settings panel only while the SettingUI state is active, sends the back button to the
 * title state, and binds the vibration toggle and quality tabs to SettingManager's reactive
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.Vibration;
using UniRx;

public class SettingUI : MonoBehaviour
{
    [SerializeField] Button BackButton;
    [SerializeField] EffectButtonToggle VibrationButton;
    [SerializeField] ButtonTabController QualityTab;
    void Start()
    {
        // Hidden at start until the state is entered.
        gameObject.SetActive(false);
        StateManager.SettingUI.OnStart.Subscribe(_ =>
        {
            gameObject.SetActive(true);
        });
        StateManager.SettingUI.OnEnd.Subscribe(_ =>
        {
            gameObject.SetActive(false);
        });
        BackButton.onClick.AddListener(() =>
        {
            StateManager.Instance.ShiftTo(StateManager.Title);
        });

        VibrationButton.Init(SettingManager.Instance.RPEnableVibration);
        QualityTab.Init(SettingManager.Instance.RPRenderQuality);
    }
}
