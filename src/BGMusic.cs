/*
 * Keeps one background music object alive across scene loads and offers static pause and resume
 * for its AudioSource. Its Update also watches the static async load that ButtonCanvas.Retry
 * stores, and once that load finishes it calls Play on the new scene's ButtonCanvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 此代码用于给游戏添加背景音乐。
/// 脚本继承了MonoBehaviour父类，目的是要获取AudioSource组件。
/// </summary>

public class BGMusic : MonoBehaviour
{
    static AudioSource audioPlayer;

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        GameObject[] musicObj = GameObject.FindGameObjectsWithTag("BGMusic");

        // When another BGMusic-tagged object already holds the music, this newer one is destroyed.
        if (musicObj.Length > 1 && audioPlayer && audioPlayer.gameObject != gameObject)
        {
            Destroy(gameObject);
            return;
        }

        // 根据组件类型返回其引用
        audioPlayer = GetComponent<AudioSource>();
    }

    public void ReStartGame()
    {
        FindObjectOfType<ButtonCanvas>().Play();
    }

    void Update()
    {
        if (async != null && async.isDone)
        {
            async.allowSceneActivation = true;
            async = null;
            ReStartGame();
        }
    }

    //1.保留索引值
    public static AsyncOperation async;

    //2.暂停背景音乐
    public static void PauseMusic()
    {
        if (audioPlayer)
        {
            Debug.Log("暂停背景音乐");

            audioPlayer.Pause();
        }
    }

    //3.恢复背景音乐
    public static void ResumeMusic()
    {
        if (audioPlayer)
        {
            Debug.Log("恢复背景音乐");

            audioPlayer.Play();
        }
    }
}
