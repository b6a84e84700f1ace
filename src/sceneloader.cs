/*
 * Loading-screen behaviour. Start reads the target scene from GameDataManager.NextSceneName and
 * loads it asynchronously with activation held back. Progress, ProgressPercent, a random tip text
 * and a tip picture index are published for binding as "SceneLoader". Update turns the load's
 * progress into a bar value that never goes down. Once loading reaches 0.9, it either activates
 * the scene at once or, with sceneActivation off, waits for ActivateScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.SceneManagement;

#region SceneLoader

public class SceneLoader : BindableMonoBehaviour
{
    public string[] tipsSet = new string[] { "地面上的东西都能吃哦", "迅速的吞食一切才能最终制霸", "吞食掉对手能获得跟多的分" };
    public int tipsPictureCount = 4;

    private AsyncOperation async;
    private bool almostDone;

    #region Properties

    /// <summary>
    /// Added to the raw load progress so the bar runs ahead, e.g. raw 0.5 shows 0.6.
    /// </summary>
    public float offset = 0.1f;
    public bool sceneActivation = true;

    private float progress;

    private string tipsText;
    private int tipsPictureIndex;
    private int progressPercent;

    public int ProgressPercent
    {
        get { return this.progressPercent; }
        set { this.SetProperty(ref this.progressPercent, value); }
    }

    public int TipsPictureIndex
    {
        get { return this.tipsPictureIndex; }
        set { this.SetProperty(ref this.tipsPictureIndex, value); }
    }

    public string TipsText
    {
        get { return this.tipsText; }
        set { this.SetProperty(ref this.tipsText, value); }
    }

    public float Progress
    {
        get { return this.progress; }
        set { this.SetProperty(ref this.progress, value); }
    }

    public bool AlmostDone
    {
        get { return almostDone; }
    }

    #endregion

    #region Unity Event

    protected void Awake()
    {
        // Fields are set directly because the binding source is registered only in Start;
        // DoLoadScene later resets progress to 0.
        this.progress = 0.01f;
        this.progressPercent = (int)(this.progress * 100);

        Time.timeScale = 1.0f;

        Resources.UnloadUnusedAssets();
        GC.Collect();

        // Choose random tips
        TipsText = this.tipsSet[UnityEngine.Random.Range(0, this.tipsSet.Length)];
    }

    protected void Start()
    {
        var gm = GameDataManager.GetInstance();
        if (gm && !string.IsNullOrEmpty(gm.NextSceneName))
        {
            this.LoadScene(gm.NextSceneName);
        }

        // Random.Range with int bounds excludes the maximum, so indices run 0..tipsPictureCount-1
        // here and 0..Length-1 for the tips.
        TipsPictureIndex = UnityEngine.Random.Range(0, this.tipsPictureCount);

        BindingManager.Instance.AddSource(this, "SceneLoader");
    }

    protected void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }

    protected void Update()
    {
        if (async == null)
            return;

        // Using the current Progress as the minimum keeps the bar from moving backwards. Unity
        // holds async.progress at 0.9 while activation is off, so with offset 0.1 the bar reaches
        // 1.0 before activation.
        Progress = Mathf.Clamp(async.progress + offset, Progress, 1);

        // 0.9 is where Unity has finished loading and waits for allowSceneActivation.
        almostDone = async.progress >= 0.9f;
        if (almostDone && sceneActivation)
        {
            async.allowSceneActivation = true;
            Progress = 1;
        }

        // Dropping the finished operation stops further updates in this method.
        if (async.isDone)
            async = null;

        ProgressPercent = (int)(this.progress * 100);
    }

    #endregion

    #region Private Method

    private IEnumerator DoLoadScene(string sceneName)
    {
        this.Progress = 0;
        this.ProgressPercent = (int)(this.progress * 100);

        // Waits until the end of the frame before loading starts, after progress is reset to 0.
        yield return new WaitForEndOfFrame();

        Application.backgroundLoadingPriority = ThreadPriority.High;
        async = SceneManager.LoadSceneAsync(sceneName);

        async.allowSceneActivation = false;

        yield return async;
    }

    private void LoadScene(string sceneName)
    {
        StartCoroutine(DoLoadScene(sceneName));
    }

    #endregion

    /// <summary>
    /// Needed when sceneActivation is false; it only logs if no load is running.
    /// </summary>
    public void ActivateScene()
    {
        if (async == null)
        {
            Debug.Log("Null async object");
            return;
        }

        async.allowSceneActivation = true;
    }
}

#endregion
