/// <summary>
/// 签到未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadSign : RedDotBase
{
    /// <summary>
    /// Returns MailManager's sign flag, which RedTest sets; objs is ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsSignRedDot();
    }
}
