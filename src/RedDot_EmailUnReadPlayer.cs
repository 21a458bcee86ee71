/// <summary>
/// 玩家邮件未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadPlayer : RedDotBase
{
    /// <summary>
    /// Returns MailManager's player-mail flag; the objs arguments are ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsPlayerRedDot();
    }
}
