/// <summary>
/// 红点数据：RedTest 每次刷新先写入这里，再通知 RedDotManager
/// </summary>
public class MailManager : SingLeton<MailManager>
{
    /// <summary>
    /// Each flag starts false and holds only what its setter last wrote; nothing in this class
    /// recomputes it.
    /// </summary>
    bool chanllenge;
    bool sign;
    bool task;
    bool upRank;
    bool shop;
    bool invite;
    // 系统和玩家邮件没有设置的地方，一直为 false
    bool system;
    bool player;

    /// <summary>
    /// The getters and setters are plain field access with no notification, so refreshing the dots
    /// is left to the caller.
    /// </summary>
    public bool IsChanllengeRedDot() { return chanllenge; }
    public void SetChanllengeRedDot(bool ison) { chanllenge = ison; }

    public bool IsSignRedDot() { return sign; }
    public void SetSignkRedDot(bool ison) { sign = ison; }

    public bool IsTaskRedDot() { return task; }
    public void SetTaskRedDot(bool ison) { task = ison; }

    public bool IsUpRankRedDot() { return upRank; }
    public void SetUpRankRedDot(bool ison) { upRank = ison; }

    public bool IsShopRedDot() { return shop; }
    public void SetShopRedDot(bool ison) { shop = ison; }

    public bool IsInviteRedDot() { return invite; }
    public void SetInviteRedDot(bool ison) { invite = ison; }

    public bool IsSystemRedDot() { return system; }

    public bool IsPlayerRedDot() { return player; }
}
