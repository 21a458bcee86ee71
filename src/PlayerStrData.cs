/// <summary>
/// 存档格式：PlayerData 的每个字段存成字符串（服务器按顶层字段逐个保存，值都是字符串）
/// </summary>
public class PlayerStrData : PlayerStrData_Old
{
    public string byTimes;
}
