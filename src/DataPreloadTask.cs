/*
 * Loads a configured list of data text assets from asset bundles, one at a time, and hands each to
 * DataManager.PreLoad. StartTask runs PreLoadData, which waits for each LoadFromAssetBundle
 * coroutine before moving on and updates Progress between items. A missing request or asset opens
 * an error message box and skips PreLoad for that item, and the loop then continues with the next
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

public class DataPreloadTask : MonoBehaviour, ITask
{
    [Serializable]
    public class DataItem
    {
        /// <summary>
        /// Path below the Data folder. Its directory part names the bundle and its file name names
        /// the asset.
        /// </summary>
        public string path;
        /// <summary>
        /// Resolved with Type.GetType, which yields null for a name it cannot find; that null is
        /// passed on to PreLoad as is.
        /// </summary>
        public string typeName;
    }

    public string messageBoxName;

    public List<DataItem> dataList;

    #region Properties

    private float progress;
    private bool done;

    public float Progress
    {
        get { return progress; }
    }

    public bool IsDone
    {
        get { return done; }
    }

    #endregion

    #region ITask

    public void StartTask()
    {
        StartCoroutine(PreLoadData());
    }

    #endregion

    private void OnAssetBundleFailed(DataItem item)
    {
        Debug.LogErrorFormat("Failed to load data {0}", item.path);

        var args = new MessageBoxManager.MessageBoxArgs();
        args.titleText = "数据错误";
        args.messageText = "游戏资源读取错误！";
        args.yesText = "确定";
        args.resultCallback = OnMessageBox;
        MessageBoxManager.Instance.Open(messageBoxName, args);
    }

    private void OnMessageBox(MessageBoxResult result)
    {
        if (result == MessageBoxResult.Yes)
        {
            Application.Quit();
        }

        MessageBoxManager.Instance.Close(messageBoxName, true);
    }

    private IEnumerator PreLoadData()
    {
        for (int i = 0; i < dataList.Count; ++i)
        {
            var item = dataList[i];

            yield return StartCoroutine(LoadFromAssetBundle(item));

            // Set after item i finishes, so with 4 items it reads 0, 0.25, 0.5, 0.75, and then 1
            // after the loop.
            this.progress = (float)i / (float)dataList.Count;
            yield return null;
        }

        this.progress = 1.0f;
        this.done = true;
    }

    private IEnumerator LoadFromAssetBundle(DataItem item)
    {
        // E.g. "Levels/level1" gives asset name "level1" and, as bundle name, the lower-cased
        // directory of "Data/Levels/level1". The asset name keeps its case.
        string path = string.Format("{0}/{1}", "Data", item.path);
        var type = Type.GetType(item.typeName);

        string abName = System.IO.Path.GetDirectoryName(path).ToLower();
        string assetName = System.IO.Path.GetFileName(path);

        var request = AssetBundleManager.LoadAssetAsync(abName, assetName, typeof(TextAsset));

        if (request == null)
        {
            OnAssetBundleFailed(item);
            yield break;
        }

        yield return StartCoroutine(request);

        var asset = request.GetAsset<TextAsset>();
        // A null asset is handled like a null request: error box, no PreLoad.
        if (asset == null)
        {
            OnAssetBundleFailed(item);
            yield break;
        }

        DataManager.Instance.PreLoad(item.path, type, asset);
    }
}
