/*
 * Chooses where AssetBundleManager loads its bundles from, and reports the outcome through
 * Progress and IsDone for a task runner. StartTask launches Initialize. Initialize uses the local
 * StreamingAssets folder when the device is offline or when the config does not list
 * currentPatchVersion, and the versioned CDN folder otherwise. Each attempt goes through
 * InitializeManager, which stores its result in the shared successFlag field; Initialize reads
 * that field right after the yield. A failed remote attempt resets the manager and falls back to
 * local. A failed local attempt opens a message box whose Yes button quits.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;

public class CheckPatchTask : MonoBehaviour, ITask
{
    /// <summary>
    /// Patch version this build expects. It must appear in the config's patchVersions for the CDN
    /// to be used, and it also forms the v-folder of the remote URL.
    /// </summary>
    public int currentPatchVersion = 100;
    public string bundleUri;
    public string messageBoxName;
    public bool enableDebug;

    private float progress;
    private bool isDone;
    /// <summary>
    /// Written at the end of each InitializeManager run and read by Initialize once that coroutine
    /// finishes, so it always holds the result of the latest attempt.
    /// </summary>
    private bool successFlag;

    #region ITask
    public float Progress
    {
        get { return progress; }
    }

    public bool IsDone
    {
        get { return isDone; }
    }

    public void StartTask()
    {
        StartCoroutine(Initialize());
    }

    #endregion

    private IEnumerator Initialize()
    {
        AssetBundleManager.logMode = AssetBundleManager.LogMode.JustErrors;

        string localPath = string.Format("{0}/AssetBundles/", Application.streamingAssetsPath);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
            localPath = string.Format("file://{0}", localPath);

        bool useLocal = false;

        var config = MasterServer.Instance.currentConfig;

        // Remote is used only when there is network, the config enables the patch server and its
        // patchVersions contains currentPatchVersion. The && short-circuit leaves patchVersions
        // unread when the server is off. The default Config made in MasterServer.Awake has it off,
        // so local is chosen if no config was downloaded.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            useLocal = true;
        }
        else if (config.enablePatchServer && config.patchVersions.Contains(currentPatchVersion))
        {
            useLocal = false;
        }
        else
        {
            useLocal = true;
        }

        if (useLocal)
        {
            yield return StartCoroutine(InitializeManager(localPath));
        }
        else
        {
            // With bundleUri "bundles" and currentPatchVersion 100, this is cdnUrl followed by
            // "/bundles/v100/".
            string url = string.Format("{0}/{1}/v{2}/", MasterServer.Instance.cdnUrl, bundleUri, currentPatchVersion);

            yield return StartCoroutine(InitializeManager(url));
        }


        if (successFlag)
        {
            OnAssetBundleSuccess();
        }
        else
        {
            if (useLocal)
            {
                OnLocalAssetBundleFailed();
            }
            else
            {
                if (enableDebug)
                {
                    Debug.Log("Failed to download server AssetBundles, use local instead.");
                }

                AssetBundleManager.Reset();

                yield return StartCoroutine(InitializeManager(localPath));

                if (successFlag)
                {
                    OnAssetBundleSuccess();
                }
                else
                {
                    OnLocalAssetBundleFailed();
                }
            }
        }

    }

    private void OnLocalAssetBundleFailed()
    {
        if (enableDebug)
        {
            Debug.LogFormat("Failed to load local AssetBundle.");
        }

        // IsDone stays false on this path; the box's Yes button quits the application.
        var args = new MessageBoxManager.MessageBoxArgs();
        args.titleText = "数据错误";
        args.messageText = "游戏资源错误\n请重新安装游戏！";
        args.yesText = "确定";
        args.resultCallback = OnMessageBox;
        MessageBoxManager.Instance.Open(messageBoxName, args);
    }

    private void OnAssetBundleSuccess()
    {
        if (enableDebug)
        {
            Debug.LogFormat("AssetBundle initialized.");
        }

        // Progress goes straight from 0 to 1 here; nothing in between is reported while bundles
        // initialize.
        isDone = true;
        progress = 1;
    }

    private void OnMessageBox(MessageBoxResult result)
    {
        if (result == MessageBoxResult.Yes)
        {
            Application.Quit();
        }

        // The box is closed for every result, after Application.Quit when Yes was pressed.
        MessageBoxManager.Instance.Close(messageBoxName, true);
    }

    /// <summary>
    /// Points the manager at url, or at the development server when url is null. It then runs the
    /// initialize request if one is returned, and judges success solely by whether a manifest
    /// object ended up loaded.
    /// </summary>
    private IEnumerator InitializeManager(string url)
    {
        if (url == null)
        {
            if (enableDebug)
            {
                Debug.LogFormat("Initialize Manager with development mode.");
            }

            AssetBundleManager.SetDevelopmentAssetBundleServer();
        }
        else
        {
            if (enableDebug)
            {
                Debug.LogFormat("Initialize Manager. url={0}", url);
            }

            AssetBundleManager.SetSourceAssetBundleURL(url);
        }

        var request = AssetBundleManager.Initialize();

        // A null request is not waited on; the manifest check below still decides the outcome.
        if (request != null)
            yield return StartCoroutine(request);

        successFlag = AssetBundleManager.AssetBundleManifestObject != null;
    }
}
