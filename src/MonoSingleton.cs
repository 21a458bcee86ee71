/*
 * Provides one shared component per type T, reusing one found in the loaded scenes or creating a
 * GameObject named after the type. After ClearDestroy, Instance rebinds to a component found in
 * the scene but does not build a new object while the destroyed reference is still held.
 */
using UnityEngine;

/// <summary>
/// 组件单例基类：先找场景里已有的组件，没有才新建一个以类型命名的物体
/// 不定义 Awake/Start，也不强制 DontDestroyOnLoad
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    // ClearDestroy 之后不再自动新建，只重新绑定新场景里的组件（拆场景时的 OnDestroy 仍拿到旧实例）
    private static bool _cleared;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                T found = Object.FindObjectOfType<T>();
                if (found != null)
                {
                    _instance = found;
                    _cleared = false;
                }
                else if (!_cleared || (object)_instance == null)
                {
                    // Reached when nothing was found and either the cache was not cleared or no
                    // instance was ever assigned; the cast to object tests a real null reference,
                    // unlike Unity's ==, which is also true for a destroyed component.
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    _cleared = false;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 销毁当前实例的物体，下次 Instance 绑定新场景里的对象
    /// </summary>
    public static void ClearDestroy()
    {
        if (_instance != null)
        {
            Object.Destroy(_instance.gameObject);
        }
        _cleared = true;
    }
}
