/*
 * Stands in for real work by waiting duration seconds, split into stepNumber equal waits, and
 * raising Progress before each wait.
 */
using System.Collections;
using UnityEngine;

public class DummyTask : MonoBehaviour, ITask
{
    public int stepNumber;
    public float duration;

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
        // E.g. duration 2 and stepNumber 4 give four 0.5 s waits, with Progress 0, 0.25, 0.5 and
        // 0.75 before each and 1 at the end.
        float delta = this.duration / stepNumber;

        for (int i = 0; i < stepNumber; ++i)
        {
            this.progress = (float)i / (float)stepNumber;

            yield return new WaitForSeconds(delta);
        }

        this.progress = 1.0f;
        this.done = true;
    }
}
