/// <summary>
/// 系统邮件未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadSystem : RedDotBase
{
    /// <summary>
    /// Returns MailManager's system-mail flag; the objs arguments are ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsSystemRedDot();
    }
}
