using System.Numerics;

/// <summary>
/// 处理后的段位数据，由 Rank（json 原始行）算出
/// </summary>
public class JsonRank
{
    public int Level;
    /// <summary>
    /// 罗马数字段位
    /// </summary>
    public string LuoMa;
    public string Icon;
    public string Name;
    public BigInteger Fire;
    public int Type;
    public double AMP;
    /// <summary>
    /// 升段奖励钻石
    /// </summary>
    public int Spend;
}
