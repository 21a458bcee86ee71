/*
 * Wraps a MyTaskManager.TaskState that runs an IEnumerator; it forwards pause, resume and finish
 * calls and re-raises the state's finish signal through its own Finished event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyTask
{
    private MyTaskManager.TaskState task;

    public delegate void FinishedHander(bool isFinished);

    public event FinishedHander Finished;

    public MyTask(IEnumerator c, bool autoStart = true)
    {
        task = MyTaskManager.CreateTask(c);
        task.Finished += new MyTaskManager.TaskState.FinishedHander(TaskFinished);
        if (autoStart)
        {
            task.Start();
        }
    }

    private void TaskFinished(bool isFinished)
    {
        // The bool from the TaskState passes through unchanged.
        if (Finished != null)
            Finished(isFinished);
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Resume()
    {
        task.Resume();
    }

    public void Finish()
    {
        task.Finish();
    }
}
