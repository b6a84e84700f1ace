/*
 * Drives the main menu Spine skeleton on track 0: Start plays when the menu starts or is
 * re-enabled, CloseLoop plays when it is disabled, and go is switched on as animations begin.
 */
using UnityEngine;
using Spine.Unity;

public class MainMenuSpineControl : MonoBehaviour
{
    #region Variable Define
    private static MainMenuSpineControl _instance;
    public static MainMenuSpineControl Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(MainMenuSpineControl)) as MainMenuSpineControl;
            }
            return _instance;
        }
    }

   
    public SkeletonAnimation mainMenuSpine;
    public GameObject go;
    #endregion

    #region Unity Method

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The state's Start event fires for every entry that begins on it, including CloseLoop, so
        // go is activated each time.
        mainMenuSpine.state.Start += delegate (Spine.TrackEntry a)
        {
            go.SetActive(true);
        };
        mainMenuSpine.state.SetAnimation(0, "Start", false);
    }

    private void OnEnable()
    {
        Debug.Log("当前返回主页");
        ADInstance.Instance.IsExit = false;
        // The check covers an OnEnable that runs before the skeleton's state exists.
        if (mainMenuSpine.state!= null)
            mainMenuSpine.state.SetAnimation(0, "Start", false);

    }

    private void OnDisable()
    {
        mainMenuSpine.state.SetAnimation(0, "CloseLoop", false);
    }

    private void Destroy()
    {
        _instance = null;
    }

    public void PlayStartAni()
    {
        // CloseLoop plays once and Start is queued behind it on the same track.
        mainMenuSpine.state.SetAnimation(0, "CloseLoop", false);
     mainMenuSpine.state.AddAnimation(0, "Start",false,0);

    }

    #endregion
}
