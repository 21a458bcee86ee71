/// <summary>
/// 特权 json 原始行，价格为 frist * 10^two
/// </summary>
public class JsonPrivilege
{
    public int level;
    public int frist;
    public int two;
    public int fireUp;
    public int fireSpeed;
    public int robotSpend;
}
