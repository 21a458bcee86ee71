/// <summary>
/// 邀请好友显示数据；inactive 为 true 表示已领取红包
/// </summary>
public class UserData
{
    public string nickname;
    public float money;
    /// <summary>
    /// Head image address that the friend list passes to NetTool.GetImage.
    /// </summary>
    public string Usersprite;
    public bool inactive;

    /// <summary>
    /// Copies all four values as given, with no checks.
    /// </summary>
    public UserData(string nickname, float money, string Usersprite, bool inactive)
    {
        this.nickname = nickname;
        this.money = money;
        this.Usersprite = Usersprite;
        this.inactive = inactive;
    }
}
