/*
 * Reuses GameObjects by keeping recycled instances in queues keyed by prefab name, parented under
 * one root object made on first recycle. Fetching dequeues until it finds an instance still alive,
 * and instantiates otherwise; recycling calls the PoolObject hooks, hides the object and enqueues
 * it once. PoolObject.SetActive decides whether the pool toggles active state itself; when it is
 * false the pool leaves activation alone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject 对象池：按预制体名字存放回收的物体，实例名同预制体名（不带 "(Clone)"）
/// 物体上有 PoolObject 时调用它的回调
/// </summary>
public static class GameObjectManager
{
    /// <summary>
    /// The key is the name without "(Clone)", so an instance and its prefab share one queue.
    /// </summary>
    private static Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();
    private static Transform poolRoot;

    private static string PoolName(GameObject obj)
    {
        // Example: "Bullet(Clone)" and "Bullet" both map to "Bullet".
        return obj.name.Replace("(Clone)", "");
    }

    /// <summary>
    /// 池里有就取出重新激活（会再走 OnEnable），没有就实例化
    /// </summary>
    public static GameObject CreateGameObjectByPool(GameObject prefab, GameObject parent = null)
    {
        GameObject obj = null;
        Queue<GameObject> queue;
        if (pool.TryGetValue(PoolName(prefab), out queue))
        {
            // 场景重载时被销毁的跳过
            while (queue.Count > 0 && obj == null)
            {
                obj = queue.Dequeue();
            }
        }
        PoolObject po;
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            // 实例名与预制体同名（Enemy 按 "BulletChanllenge" 比较）
            obj.name = PoolName(prefab);
            obj.transform.SetParent(parent == null ? null : parent.transform);
            po = obj.GetComponent<PoolObject>();
            if (po != null)
            {
                po.OnCreate();
            }
            // New instances get OnCreate but not OnFetch, and SetActive is not called, so they
            // keep the active state the prefab had.
            return obj;
        }
        obj.transform.SetParent(parent == null ? null : parent.transform);
        po = obj.GetComponent<PoolObject>();
        if (po == null || po.SetActive)
        {
            obj.SetActive(true);
        }
        if (po != null)
        {
            po.OnFetch();
        }
        return obj;
    }

    public static GameObject CreateGameObject(GameObject prefab)
    {
        return Object.Instantiate(prefab);
    }

    /// <summary>
    /// 隐藏后放到池的根物体下
    /// </summary>
    public static void DestroyGameObjectByPool(GameObject obj)
    {
        PoolObject po = obj.GetComponent<PoolObject>();
        if (po != null)
        {
            po.OnRecycle();
        }
        if (po == null || po.SetActive)
        {
            obj.SetActive(false);
        }
        if (poolRoot == null)
        {
            // Made lazily, so if a scene reload destroys the root, the next recycle builds a new
            // one.
            poolRoot = new GameObject("GameObjectPool").transform;
        }
        obj.transform.SetParent(poolRoot);
        string key = PoolName(obj);
        if (!pool.ContainsKey(key))
        {
            pool.Add(key, new Queue<GameObject>());
        }
        // Recycling the same object twice does not enqueue it twice, so a later fetch cannot hand
        // it out to two callers.
        if (!pool[key].Contains(obj))
        {
            pool[key].Enqueue(obj);
        }
    }

    public static void DestroyGameObject(GameObject obj)
    {
        Object.Destroy(obj);
    }

    /// <summary>
    /// 销毁池里所有物体并清空
    /// </summary>
    public static void CleanPool()
    {
        foreach (Queue<GameObject> queue in pool.Values)
        {
            foreach (GameObject obj in queue)
            {
                if (obj == null)
                {
                    continue;
                }
                PoolObject po = obj.GetComponent<PoolObject>();
                if (po != null)
                {
                    po.OnObjectDestroy();
                }
                Object.Destroy(obj);
            }
        }
        pool.Clear();
    }
}
