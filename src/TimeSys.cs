/*
 * Reads and writes date-time slots packed into PlayerData.TimeData as text separated by '@'.
 * GetTime parses one slot and falls back to the current second when the slot is missing or
 * unparsable, or, for slots above 0, in the past. ChangeTime writes one slot back, first padding a
 * short string to six slots.
 */
using System;

/// <summary>
/// 时间存档：PlayerData.TimeData 用 '@' 分成 6 个槽，"_" 表示未设置
/// 0:上次存档时间 1:双倍攻速结束 2:自动合成结束 3:五倍金币结束
/// </summary>
public static class TimeSys
{
    /// <summary>
    /// Six underscore slots joined by '@'; an underscore never parses as a date.
    /// </summary>
    const string Empty = "_@_@_@_@_@";

    /// <summary>
    /// 未设置的槽返回当前时间（取整到秒），新存档不会算出离线时间；
    /// 1 以上的槽已过期时也返回当前时间，这样 GetTime(k).AddMinutes(n) 从现在开始延长
    /// </summary>
    public static DateTime GetTime(int index = 0, PlayerData data = null)
    {
        if (data == null)
        {
            data = SingLeton<MainData>.Instance.GameData;
        }
        DateTime now = DateTime.Now;
        // Drops the sub-second ticks, e.g. 12:00:05.730 becomes 12:00:05.
        now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        DateTime time;
        string[] slots = (data.TimeData ?? Empty).Split('@');
        // Slot 0 may hold a past time; any later slot is raised to now once it has passed.
        if (index >= slots.Length || !DateTime.TryParse(slots[index], out time) || (index > 0 && time < now))
        {
            time = now;
        }
        return time;
    }

    /// <summary>
    /// time 来自 DateTime.ToString()，与 GetTime 用同一区域设置解析
    /// </summary>
    public static void ChangeTime(int index, string time)
    {
        PlayerData data = SingLeton<MainData>.Instance.GameData;
        string[] slots = (data.TimeData ?? Empty).Split('@');
        // A shorter string keeps its values at the front and gets '_' for the rest, e.g. "a@b"
        // becomes "a@b@_@_@_@_".
        if (slots.Length < 6)
        {
            string[] all = Empty.Split('@');
            slots.CopyTo(all, 0);
            slots = all;
        }
        slots[index] = time;
        data.TimeData = string.Join("@", slots);
    }
}
