/// <summary>
/// 旧版存档格式：全部是字符串，没有 byTimes（读档时靠有没有 "byTimes" 区分新旧）
/// </summary>
public class PlayerStrData_Old
{
    public string Level;
    public string Exp;
    public string Glod;
    public string _Equipment;
    /// <summary>
    /// Holds "level,type" pairs separated by ';', as DataAndJson writes them.
    /// </summary>
    public string areaDates;
    public string PlayerName;
    public string MaxLevel;
    /// <summary>
    /// Holds "key:value" pairs separated by ','; an empty string means no tasks.
    /// </summary>
    public string taskProgress;
    /// <summary>
    /// This field and the two Dic_ fields hold nested LitJson text.
    /// </summary>
    public string achievemtps;
    public string LuckyRoll;
    public string Privilegenum;
    public string ShootDmd;
    public string ChallengeProgress;
    public string BoxIson;
    public string TimeData;
    public string PowerProgress;
    public string PowerCoin;
    public string DayADNum;
    public string Dic_PPrefsStr;
    public string Dic_PPrefsInt;
}
