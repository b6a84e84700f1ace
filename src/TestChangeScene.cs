/*
 * Keeps this object alive across scene loads and loads build index 1, then a FairyGUI timer loads
 * the next build index every 5 seconds, up to 50 times.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestChangeScene : MonoBehaviour
{
    int index = 1;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene(index);
        FairyGUI.Timers.inst.Add(5f, 50, changeScene);
    }

    void changeScene(object param)
    {
        index += 1;
        SceneManager.LoadScene(index);
    }


    void Update()
    {
    }
}
