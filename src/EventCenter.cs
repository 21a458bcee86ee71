/*
 * Keeps a static table from each game event to one combined delegate, through which listeners of
 * the three callback shapes subscribe, unsubscribe and are called. Add merges with
 * Delegate.Combine, Remove strips one match and drops the entry when nothing is left, and
 * Broadcast casts the stored delegate to the matching shape before invoking it. A broadcast whose
 * argument types differ from the registered shape gets a failed cast and calls nobody.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心：每个事件一个委托链，同一监听加两次就保留两次
/// </summary>
public static class EventCenter
{
    public delegate void CallBack();
    public delegate void CallBack<T>(T arg);
    public delegate void CallBack<T, X, Y>(T arg1, X arg2, Y arg3);

    private static Dictionary<EGameEvet, Delegate> m_EventTable = new Dictionary<EGameEvet, Delegate>();

    private static void Add(EGameEvet eventType, Delegate callBack)
    {
        Delegate d;
        // A missing event leaves d null, and Delegate.Combine(null, x) returns x, so the first
        // listener needs no special case.
        m_EventTable.TryGetValue(eventType, out d);
        m_EventTable[eventType] = Delegate.Combine(d, callBack);
    }

    // 移除一次匹配的注册（按目标和方法比较）；事件或监听不存在时什么也不做
    private static void Remove(EGameEvet eventType, Delegate callBack)
    {
        Delegate d;
        // A callback of another shape is not removed here, because Delegate.Remove throws when the
        // two delegate types differ.
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null || d.GetType() != callBack.GetType())
        {
            return;
        }
        d = Delegate.Remove(d, callBack);
        if (d == null)
        {
            // Dropping the entry keeps an emptied event from lingering as a null value in the
            // table.
            m_EventTable.Remove(eventType);
        }
        else
        {
            m_EventTable[eventType] = d;
        }
    }

    // 委托不可变，取出的就是快照，回调中增删监听不影响本次广播
    private static Delegate Get(EGameEvet eventType)
    {
        Delegate d;
        m_EventTable.TryGetValue(eventType, out d);
        return d;
    }

    public static void AddListener(EGameEvet eventType, CallBack callBack) { Add(eventType, callBack); }
    public static void AddListener<T>(EGameEvet eventType, CallBack<T> callBack) { Add(eventType, callBack); }
    public static void AddListener<T, X, Y>(EGameEvet eventType, CallBack<T, X, Y> callBack) { Add(eventType, callBack); }

    public static void RemoveListener(EGameEvet eventType, CallBack callBack) { Remove(eventType, callBack); }
    public static void RemoveListener<T>(EGameEvet eventType, CallBack<T> callBack) { Remove(eventType, callBack); }
    public static void RemoveListener<T, X, Y>(EGameEvet eventType, CallBack<T, X, Y> callBack) { Remove(eventType, callBack); }

    public static void Broadcast(EGameEvet eventType)
    {
        CallBack callBack = Get(eventType) as CallBack;
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void Broadcast<T>(EGameEvet eventType, T arg)
    {
        CallBack<T> callBack = Get(eventType) as CallBack<T>;
        if (callBack != null)
        {
            callBack(arg);
        }
    }

    public static void Broadcast<T, X, Y>(EGameEvet eventType, T arg1, X arg2, Y arg3)
    {
        CallBack<T, X, Y> callBack = Get(eventType) as CallBack<T, X, Y>;
        if (callBack != null)
        {
            callBack(arg1, arg2, arg3);
        }
    }

    public static void ClearAllListener()
    {
        m_EventTable.Clear();
    }
}
