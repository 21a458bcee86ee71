/// <summary>
/// 普通单例基类：每个类型一个实例，进程内一直存在（场景重载后仍保留）
/// </summary>
public class SingLeton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Created on the first read of Instance; every later read returns that same object.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
