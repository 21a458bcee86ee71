/// <summary>
/// 任务邮件未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadTask : RedDotBase
{
    /// <summary>
    /// Returns MailManager's task flag, which RedTest sets; objs is ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsTaskRedDot();
    }
}
