/*
 * Gives plain classes coroutines and a per-frame callback by routing them through one
 * MonoBehaviour host that is made on first use and survives scene loads. The host's Update calls
 * back into the manager, which invokes every listener added with AddUpdateListener; the Controller
 * property rebuilds the host if it has been destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 全局 Mono 管理：给非 MonoBehaviour 的类提供协程和 Update
/// 第一次用时创建一个 DontDestroyOnLoad 的隐藏物体
/// </summary>
public class GlobalMonoMgr : SingLeton<GlobalMonoMgr>
{
    private MonoController controller;
    // 监听放在这里，宿主物体即使被重建也不会丢
    private event UnityAction updateEvent;

    private MonoController Controller
    {
        get
        {
            if (controller == null)
            {
                GameObject obj = new GameObject("GlobalMonoMgr");
                Object.DontDestroyOnLoad(obj);
                controller = obj.AddComponent<MonoController>();
                // This back reference is how the host's Update reaches OnUpdate on this manager.
                controller.mgr = this;
            }
            return controller;
        }
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return Controller.StartCoroutine(routine);
    }

    public void StopAllCoroutines()
    {
        Controller.StopAllCoroutines();
    }

    public void AddUpdateListener(UnityAction fun)
    {
        // 保证宿主存在，Update 才会被调
        _ = Controller;
        updateEvent += fun;
    }

    /// <summary>
    /// 没有注册过也不报错
    /// </summary>
    public void RemoveUpdateListener(UnityAction fun)
    {
        updateEvent -= fun;
    }

    /// <summary>
    /// 在 parent 的所有子孙里按名字找，找不到返回 null
    /// </summary>
    public Transform GetTransform(Transform parent, string name)
    {
        // The search is depth-first, fully searching each child before the next sibling, so a deep
        // match under the first child wins over a direct child with the same name further on.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform t = GetTransform(child, name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    private void OnUpdate()
    {
        // 委托不可变，回调中移除自己不影响本帧
        UnityAction e = updateEvent;
        if (e != null)
        {
            e();
        }
    }

    private class MonoController : MonoBehaviour
    {
        public GlobalMonoMgr mgr;

        private void Update()
        {
            mgr.OnUpdate();
        }
    }
}
