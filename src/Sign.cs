/*
 * Decides whether today's sign-in is still open by parsing the last stored sign-in time and
 * comparing its calendar date with now.
 */
using System;

/// <summary>
/// 每日签到数据：上次签到时间存在 Dic_PPrefsStr[SignDataPrefs]
/// </summary>
public class Sign : SingLeton<Sign>
{
    public static string SignDataPrefs = "SignData";

    /// <summary>
    /// 今天还没签到时为 true（没有记录或记录读不出来也算没签）
    /// </summary>
    public bool RedDot()
    {
        DateTime last;
        if (!DateTime.TryParse(DataSys.GetTimeStr(SignDataPrefs), out last))
        {
            return true;
        }
        return !IsOneDay(last, DateTime.Now);
    }

    /// <summary>
    /// 两个时间是否在同一天
    /// </summary>
    public bool IsOneDay(DateTime a, DateTime b)
    {
        // Only calendar dates are compared, so 23:59 and 00:01 the next day count as different
        // days.
        return a.Year == b.Year && a.Month == b.Month && a.Day == b.Day;
    }
}
