/*
 * Wraps an IEnumerator in a TaskState whose own coroutine, run on GlobalMonoMgr, steps the inner
 * one and can pause it or end it early. CreateTask only builds the wrapper, and nothing runs until
 * Start. When the loop ends, Finished is raised with true if Finish was called and false if the
 * inner enumerator ran out.
 */
using System.Collections;

/// <summary>
/// 任务管理：把协程包成可暂停、可结束的任务，跑在 GlobalMonoMgr 上
/// </summary>
public class MyTaskManager
{
    public class TaskState
    {
        /// <summary>
        /// manual 为 true 表示被 Finish 结束，false 表示协程自然结束
        /// </summary>
        public delegate void FinishedHander(bool manual);

        public event FinishedHander Finished;

        IEnumerator coroutine;
        bool running;
        bool paused;
        bool stopped;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Start()
        {
            running = true;
            SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(CallWrapper());
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void Finish()
        {
            stopped = true;
            running = false;
        }

        // 和 StartCoroutine 一样，第一步立即执行
        IEnumerator CallWrapper()
        {
            // Finish only clears running, so a call made during a yield takes effect when that
            // yield completes and the loop is checked again.
            while (running)
            {
                if (paused)
                {
                    // While paused, the wrapper waits one frame per pass without advancing the
                    // inner enumerator.
                    yield return null;
                }
                else if (coroutine != null && coroutine.MoveNext())
                {
                    // Forwarding Current lets Unity honour the inner yield instructions, such as
                    // WaitForSeconds.
                    yield return coroutine.Current;
                }
                else
                {
                    running = false;
                }
            }
            FinishedHander handler = Finished;
            if (handler != null)
            {
                handler(stopped);
            }
        }
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }
}
