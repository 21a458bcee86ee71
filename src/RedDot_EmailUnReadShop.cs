/// <summary>
/// 商场未读红点显示逻辑
/// </summary>
public class RedDot_EmailUnReadShop : RedDotBase
{
    /// <summary>
    /// Returns MailManager's shop flag, set through RedTest.OnClickShop; objs ignored.
    /// </summary>
    public override bool ShowRedDot(params object[] objs)
    {
        return MailManager.Instance.IsShopRedDot();
    }
}
