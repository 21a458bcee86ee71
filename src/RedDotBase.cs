/// <summary>
/// 红点显示父类
/// </summary>
public abstract class RedDotBase
{
    /// <summary>
    /// 是否显示红点
    /// </summary>
    /// <returns>true:显示，false:不显示</returns>
    public virtual bool ShowRedDot(params object[] objs)
    {
        // The default shows no badge. The arguments are ignored here.
        return false;
    }


}
