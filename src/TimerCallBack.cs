/// <summary>
/// 计时器回调
/// </summary>
public delegate void TimerCallBack(params object[] objs);
