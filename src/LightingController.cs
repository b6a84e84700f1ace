/*
 * Switches sun, ambient and water colours and scene props between Day, Evening and Night presets,
 * advancing one step every two plays.
 */
using DG.Tweening;
using HyperCasual;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;

public class LightingController : SingletonMonoBehaviour<LightingController>
{
    public enum LightTime
    {
        Day,
        Evening,
        Night,
    }

    [System.Serializable]
    class LightSetting
    {
        public GameObject MiscObjecs;
        public Color SunColor;
        public Color SeaColor;
        public Color Ambient;
        public Color WheelTrailColor;
    }

    [SerializeField] Light Light;
    [SerializeField] Material LPWater;
    [SerializeField] Material WheelTrail;
    [SerializeField] LightSetting Day;
    [SerializeField] LightSetting Evening;
    [SerializeField] LightSetting Night;

    int playcount;
    int timeIndex;

    // Start is called before the first frame update
    void Start()
    {
        // Resumes the cycle from the stored play count: 9 plays give playcount 1 and timeIndex 9 %
        // 6 / 2 = 1, which is Evening.
        playcount = ScoreManager.Instance.PlayCount % 2;
        timeIndex = ScoreManager.Instance.PlayCount % 6 / 2;
        ChangeLighting((LightTime) timeIndex);

        // Each end of Back counts a play; on every second one the preset advances, wrapping from
        // Night back to Day.
        StateManager.Back.OnEnd.Subscribe(_ =>
        {
            playcount++;
            if (playcount >= 2)
            {
                playcount = 0;
                timeIndex = (timeIndex + 1) % 3;
                ChangeLighting((LightTime) timeIndex);
            }
        });
    }

    public void ChangeLighting(LightTime time)
    {
        // Any value other than Evening and Night falls back to Day.
        LightSetting setting = time switch
        {
            LightTime.Evening => Evening,
            LightTime.Night => Night,
            _ => Day,
        };

        Light.color = setting.SunColor;
        RenderSettings.ambientLight = setting.Ambient;
        LPWater.SetColor("_SunColor", setting.SunColor);
        LPWater.SetColor("_Color", setting.SeaColor);

        // Only the chosen preset's prop group stays active, matched by reference.
        Day.MiscObjecs.SetActive(setting == Day);
        Evening.MiscObjecs.SetActive(setting == Evening);
        Night.MiscObjecs.SetActive(setting == Night);
    }
}
