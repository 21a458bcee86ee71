/// <summary>
/// 邀请未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadInvite : RedDotBase
{
    /// <summary>
    /// Returns MailManager's invite flag, which RedTest sets; objs is ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsInviteRedDot();
    }
}
