/*
 * Loads a picture from a web address onto a UI Image. The first use of Instance creates a hidden
 * GameObject that survives scene loads, so a download started in one scene can finish after
 * another scene has loaded. Each SetAsyncImage call starts its own coroutine, which sends a GET
 * and turns the downloaded bytes into a new texture and sprite. A failed request is only logged,
 * and the Image keeps the sprite it already had.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 异步加载网络图片到 Image 上
/// </summary>
public class SyncImage : MonoBehaviour
{
    private static SyncImage _instance;
    public static SyncImage Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SyncImage");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SyncImage>();
            }
            return _instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        StartCoroutine(DownloadImage(url, image));
    }

    private IEnumerator DownloadImage(string url, Image image)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("SyncImage:" + url + " " + www.error);
                yield break;
            }
            // The 2x2 size is only a starting size: LoadImage resizes the texture to fit the
            // decoded image, and the sprite below is cut from that full size with its pivot at the
            // centre.
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(www.downloadHandler.data);
            // The Image may have been destroyed while the download ran, and Unity's null check
            // also catches a destroyed object, so in that case the texture is made but no sprite
            // is set.
            if (image != null)
            {
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
        }
    }
}
