/*
 * Keeps a static list of timers that Update advances once per frame; Init hooks Update into
 * GlobalMonoMgr, and nothing fires before that. Each Add method builds a TimerEvent named after
 * the callback's method, with repeatCount -1 for intervals and 0 for one-shots. Update walks a
 * snapshot copy, so timers added by a callback start next frame. isDead marks removed handles, so
 * a timer removed during the loop does not fire later in the same snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：间隔计时和延时计时，按回调的方法名命名
/// isIgnoreTimeScale 为 true 时用真实时间（窗口打开 timeScale=0 时仍然走）
/// </summary>
public static class Timer
{
    private static List<TimerEvent> timers = new List<TimerEvent>();

    /// <summary>
    /// 挂到全局 Update 上；先移除再添加，场景重载后再调用也不会走两遍
    /// </summary>
    public static void Init()
    {
        SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(Update);
        SingLeton<GlobalMonoMgr>.Instance.AddUpdateListener(Update);
    }

    /// <summary>
    /// 间隔计时：每隔 spaceTime 调一次，第一次在一个间隔之后
    /// </summary>
    public static TimerEvent CallBackOfIntervalTimer(float spaceTime, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(spaceTime, -1, false, callBack, objs);
    }

    public static TimerEvent CallBackOfIntervalTimer(float spaceTime, bool isIgnoreTimeScale, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(spaceTime, -1, isIgnoreTimeScale, callBack, objs);
    }

    /// <summary>
    /// 延时计时：delay 之后调一次然后移除
    /// </summary>
    public static TimerEvent DelayCallBack(float delay, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(delay, 0, false, callBack, objs);
    }

    public static TimerEvent DelayCallBack(float delay, bool isIgnoreTimeScale, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(delay, 0, isIgnoreTimeScale, callBack, objs);
    }

    private static TimerEvent AddTimer(float spaceTime, int repeatCount, bool isIgnoreTimeScale, TimerCallBack callBack, object[] objs)
    {
        TimerEvent t = new TimerEvent();
        // Two timers using the same method, even on different objects, share this name, and
        // DestroyTimer(string) removes both.
        t.name = callBack.Method.Name;
        t.spaceTime = spaceTime;
        t.repeatCount = repeatCount;
        t.isIgnoreTimeScale = isIgnoreTimeScale;
        t.callBack = callBack;
        t.objs = objs;
        timers.Add(t);
        return t;
    }

    /// <summary>
    /// 移除所有这个名字的计时器，没有也不报错
    /// </summary>
    public static void DestroyTimer(string name)
    {
        for (int i = timers.Count - 1; i >= 0; i--)
        {
            if (timers[i].name == name)
            {
                timers[i].isDead = true;
                timers.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 已经结束或为空的句柄也可以传
    /// </summary>
    public static void DestroyTimer(TimerEvent t)
    {
        if (t == null)
        {
            return;
        }
        t.isDead = true;
        timers.Remove(t);
    }

    public static void ClearTimeData()
    {
        foreach (TimerEvent t in timers)
        {
            t.isDead = true;
        }
        timers.Clear();
    }

    // 每帧最多触发一次，漏掉的整数个间隔直接丢弃
    private static void Update()
    {
        // The snapshot lets callbacks add or destroy timers while the loop runs.
        TimerEvent[] list = timers.ToArray();
        foreach (TimerEvent t in list)
        {
            if (t.isDead)
            {
                continue;
            }
            t.elapsed += t.isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (t.elapsed < t.spaceTime)
            {
                continue;
            }
            if (t.repeatCount == 0)
            {
                // One-shots leave the list before their callback runs, so a DestroyTimer call
                // inside that callback finds nothing.
                DestroyTimer(t);
            }
            else
            {
                // Keeps the remainder: an interval of 1 with 2.3 elapsed leaves 0.3, dropping the
                // missed tick; a zero interval resets to 0 and fires every frame.
                t.elapsed = t.spaceTime > 0 ? t.elapsed % t.spaceTime : 0;
            }
            try
            {
                // A callback that throws is logged, and the remaining timers still run.
                t.callBack(t.objs);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
