/// <summary>
/// 计时器句柄：由 Timer 创建，只用来传回 Timer.DestroyTimer
/// </summary>
public class TimerEvent
{
    public string name;
    public float spaceTime;
    public float elapsed;
    /// <summary>
    /// -1:一直重复，0:只执行一次
    /// </summary>
    public int repeatCount;
    public bool isIgnoreTimeScale;
    public TimerCallBack callBack;
    public object[] objs;
    public bool isDead;
}
