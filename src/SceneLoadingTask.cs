using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading step that loads sceneName (set by an earlier step, e.g. GameLogin) with progress; with
/// no scene name it is done at once.
/// </summary>
public class SceneLoadingTask : MonoBehaviour, ITask
{
    public string sceneName;

    private float progress;
    private bool done;

    #region ITask

    public float Progress
    {
        get { return this.progress; }
    }

    public bool IsDone
    {
        get { return this.done; }
    }

    public void StartTask()
    {
        StartCoroutine(DoWork());
    }
    #endregion

    private IEnumerator DoWork()
    {
        if (!string.IsNullOrEmpty(sceneName))
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

            while (!async.isDone)
            {
                this.progress = async.progress;
                yield return null;
            }
        }

        this.progress = 1f;
        this.done = true;
    }
}
