/*
 * Keeps one object alive across scene loads to handle the Escape key, which Unity reports for the
 * Android back button. During a scene load the key is only logged. Otherwise it closes the yuans
 * ad, dispatches BackMenuProp and resets the roll UI when present. It then either hands exit to
 * AndroidManager or shows an exit panel and opens the exit_game ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ExitScript : MonoBehaviour
{
    /// <summary>
    /// This static flag is shared by every instance. The first ExitScript to wake is kept with
    /// DontDestroyOnLoad, and each later copy destroys itself.
    /// </summary>
    static bool isExist = false;
    ExitUI exitUI;
    ExitUI2 exitUI2;
    void Start()
    {
       
    }

    private void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    private void Update()
    {
        if (ADInstance.Instance.IsScene)
        {
            Debug.Log(("正在加载场景"));
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !ADInstance.Instance.IsExit && !ADInstance.Instance.Piano)
        {
                       
            Debug.Log("22222222222222222222222222");
            ADManager.Instance.CloseAd("yuans");
            EventManager.GetInstance.DispatchEvent("BackMenuProp", null);
            if (GameObject.Find("ADManager") && GameObject.Find("ADManager").GetComponent<UIManager_RollBall>())
            {
                GameObject.Find("ADManager").GetComponent<UIManager_RollBall>().SetRollActive();
            }
            // Outside build index 4 and the Game scene, a time scale of zero returns here. By then
            // the ad close and events above have already run.
            if (SceneManager.GetActiveScene().buildIndex != 4 && SceneManager.GetActiveScene().name != "Game" && Time.timeScale == 0)
            {
                return;
            }
            if (AndroidManager.IsSupportExit())
            {
                AndroidManager.OpenExitGame();
            }
            else
            {                
                    EventManager.GetInstance.DispatchEvent("setPanel", "2");              
                    Debug.Log("1111111111111111111");
                    // Scene 0 uses ExitUI. Elsewhere, a saved SceneIndex of 1 uses ExitUI and any
                    // other value, including an unset key read as 0, uses ExitUI2.
                    if (SceneManager.GetActiveScene().buildIndex == 0)
                    {
                        exitUI = new ExitUI();
                        exitUI.SetActive(true);
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("SceneIndex") == 1)
                        {
                            exitUI = new ExitUI();
                            exitUI.SetActive(true);

                        }
                        else
                        {
                            exitUI2 = new ExitUI2();
                            exitUI2.SetActive(true);
                        }
                    }
                    ADManager.Instance.OpenAd("exit_game");                                        
            }
        }
    }
}
