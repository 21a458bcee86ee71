/*
 * Static per-type object pools backed by a stack, plus helpers for pooling Dictionary<string,
 * object>. Objects that implement IHeapObjectInterface get OnInit once when they are created,
 * OnPop on every GetObject and OnPush on every PutObject.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class HeapObjectPool
{
    public static Dictionary<string, object> GetSODict()
    {
        return HeapObjectPool<Dictionary<string, object>>.GetObject();
    }

    public static void PutSODict(Dictionary<string, object> dict)
    {
        // The dictionary is cleared on return so the next GetSODict caller gets it empty.
        dict.Clear();
        HeapObjectPool<Dictionary<string, object>>.PutObject(dict);
    }
}

public static class HeapObjectPool<T> where T : new()
{
    /// <summary>
    /// Each closed generic type T gets its own stack, so pools of different types never mix.
    /// </summary>
    static Stack<T> s_pool = new Stack<T>();

    public static int GetCount()
    {
        return s_pool.Count;
    }

    public static T GetObject()
    {
        T t;
        IHeapObjectInterface factoryObj;
        if (s_pool.Count > 0)
        {
            t = s_pool.Pop();
            factoryObj = t as IHeapObjectInterface;
        }
        else
        {
            t = new T();
            factoryObj = t as IHeapObjectInterface;
            if (factoryObj != null)
                factoryObj.OnInit();
        }

        if (factoryObj != null)
            factoryObj.OnPop();
        return t;
    }

    public static void PutObject(T obj)
    {
        var factoryObj = obj as IHeapObjectInterface;
        if (factoryObj != null)
            factoryObj.OnPush();
        s_pool.Push(obj);
    }
}
