/*
 * Runs a chain of ITask components one after another. Several ChangeMenuTask entries in that chain
 * can share one ChangeMenuTaskController, which pushes a scripted sequence of menu states. Each
 * ChangeMenuTask hands itself to its owner. The controller plays the next action, spaces actions
 * by their cumulative durations on a Timer that starts ticking at the first request, and marks the
 * task done once the state is pushed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;

#region ChangeMenuTaskController

public class ChangeMenuTask : MonoBehaviour, ITask
{
    public ChangeMenuTaskController owner;
    /// <summary>
    /// Internal so the controller can reset and set it; the task never sets it itself.
    /// </summary>
    internal bool done;
    private float progress;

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
        owner.ExecuteAction(this);
    }

    #endregion
}

public class ChangeMenuTaskController : MonoBehaviour
{
    [Serializable]
    public class Action
    {
        public float duration;
        public string menuStateName;

        /// <summary>
        /// Cumulative end time of this action, filled in by Awake.
        /// </summary>
        internal float time;
    }

    public List<Action> actions;
    public bool enableDebug;

    private Action lastAction;
    private ChangeMenuTask currentTask;
    private int stepIndex;
    private bool updateTimer;
    private Timer timer;

    #region Unity Event

    protected void Awake()
    {
        // E.g. durations 1, 2 and 0.5 give times 1, 3 and 3.5, and the Timer is built with the
        // total of 3.5.
        float time = 0;
        foreach (Action action in actions)
        {
            time += action.duration;
            action.time = time;
        }
        timer = new Timer(time);
    }

    protected void Update()
    {
        if (updateTimer)
        {
            timer.Update();
        }
    }

    #endregion

    public void ExecuteAction(ChangeMenuTask task)
    {
        // The timer advances in Update only after this first call, so elapsed time counts from the
        // first menu task.
        updateTimer = true;

        currentTask = task;
        currentTask.done = false;

        // Calls beyond the number of actions complete immediately without pushing a state.
        if (stepIndex >= actions.Count)
        {
            if (enableDebug)
            {
                Debug.LogFormat("All done");
            }

            currentTask.done = true;
            return;
        }

        StartCoroutine(ExecuteAction());
    }

    private IEnumerator ExecuteAction()
    {
        if (lastAction != null)
        {
            // Waits until the previous action's end time, e.g. time 3 with 1.2 s elapsed waits 1.8
            // s. The first action runs without waiting.
            if (!timer.Exceed(lastAction.time))
            {
                var interval = lastAction.time - timer.Elapsed;
                if (enableDebug)
                {
                    Debug.LogFormat("Wait for last action for {0}s", interval);
                }
                yield return new WaitForSeconds(interval);
            }
        }

        if (enableDebug)
        {
            Debug.LogFormat("Execute action step {0}, t={1}", stepIndex, timer.Elapsed);
        }

        var action = actions[stepIndex];
        ScreenManagerEx.Instance.PushState(action.menuStateName);

        lastAction = action;

        // The index advances only here, so each ChangeMenuTask in the chain takes the next action.
        ++stepIndex;

        currentTask.done = true;
        currentTask = null;
    }
}

#endregion

#region TimelinePlayer

/// <summary>
/// Runs the loading tasks one after another: each is started when the one before it is done, so
/// e.g. DownloadConfigTask, CheckPatchTask, DataPreloadTask, GameLogin and a ChangeMenuTask give
/// config, bundles, data, login and then the first menu. With no task listed, the ITask components
/// of the scene run in the order they were made.
/// </summary>
public class TimelinePlayer : MonoBehaviour
{
    public List<MonoBehaviour> tasks;
    public bool enableDebug;

    private bool done;

    public bool IsDone
    {
        get { return this.done; }
    }

    protected void Start()
    {
        // With an empty list, every active MonoBehaviour implementing ITask in the loaded scenes
        // is gathered. Each listed entry must implement ITask, because Play casts every one of
        // them.
        if (tasks == null || tasks.Count == 0)
        {
            tasks = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour is ITask)
                {
                    tasks.Add(behaviour);
                }
            }
        }

        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        for (int i = 0; i < tasks.Count; ++i)
        {
            ITask task = (ITask)tasks[i];

            if (enableDebug)
            {
                Debug.LogFormat("Start task {0} {1}", i, tasks[i].GetType().Name);
            }

            task.StartTask();

            // Polled once per frame. A task whose IsDone never turns true holds back every later
            // task and this player's own done flag.
            while (!task.IsDone)
            {
                yield return null;
            }
        }

        if (enableDebug)
        {
            Debug.LogFormat("All tasks done");
        }

        this.done = true;
    }
}

#endregion
