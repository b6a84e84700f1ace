/*
 * Lets other threads pass actions to Unity's main thread: QueueOnMainThread adds them under a lock
 * to a static queue, and every Update runs all queued actions. Instance is only set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class DoOnMainThread : MonoBehaviour
{
    public static DoOnMainThread Instance;
    private static readonly Queue<Action> tasks = new Queue<Action>();
    void Start()
    {
        Instance = this; 
    }

    // Update is called once per frame
    void Update()
    {
        HandleTasks();
    }

    private void HandleTasks()
    {
        while (tasks.Count > 0)
        {
            Action task = null;

            lock (tasks)
            {
                // Checked again under the lock, since the loop test reads the count unlocked.
                if (tasks.Count > 0)
                {
                    task = tasks.Dequeue();
                }
            }

            task();
        }
    }

    // Method to queue tasks from other threads
    public void QueueOnMainThread(Action task)
    {
        lock (tasks)
        {
            tasks.Enqueue(task);
        }
    }
}
