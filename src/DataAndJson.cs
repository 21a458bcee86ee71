/*
 * Converts PlayerData to and from PlayerStrData, whose fields are all strings, parsing and
 * formatting numbers with the invariant culture. Arrays and the int-keyed task dictionary are
 * flattened with separators, while achievements and the two string-keyed preference dictionaries
 * go through LitJson. Json2Data reuses OldJson2Data for the shared fields and then adds byTimes,
 * so one parser covers both save formats.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using LitJson;

/// <summary>
/// PlayerData 和字符串存档之间的转换
/// 数组和 int 键字典用分隔符拼接，成就和字符串键字典用嵌套 json
/// </summary>
public static class DataAndJson
{
    /// <summary>
    /// Used by the numeric conversions so their text does not depend on the device locale.
    /// </summary>
    static CultureInfo inv = CultureInfo.InvariantCulture;

    public static PlayerStrData Data2Json(PlayerData data)
    {
        PlayerStrData str = new PlayerStrData();
        str.Level = data.Level.ToString(inv);
        str.Exp = data.Exp.ToString(inv);
        str.Glod = data.Glod.ToString(inv);
        str._Equipment = data._Equipment.ToString(inv);
        string[] areas = new string[data.areaDates.Length];
        for (int i = 0; i < areas.Length; i++)
        {
            // Each area becomes "level,type" and areas are joined with ';', so levels 3 and 5 with
            // types 1 and 2 give "3,1;5,2"; OldJson2Data splits them in the same order.
            areas[i] = data.areaDates[i].Level.ToString(inv) + "," + data.areaDates[i].Type.ToString(inv);
        }
        str.areaDates = string.Join(";", areas);
        str.PlayerName = data.PlayerName;
        str.MaxLevel = data.MaxLevel.ToString(inv);
        List<string> tasks = new List<string>();
        foreach (KeyValuePair<int, int> kv in data.taskProgress)
        {
            // Entries are "key:value" joined by ',', so task 2 at progress 7 and task 4 at
            // progress 1 give "2:7,4:1".
            tasks.Add(kv.Key.ToString(inv) + ":" + kv.Value.ToString(inv));
        }
        str.taskProgress = string.Join(",", tasks);
        str.achievemtps = JsonMapper.ToJson(data.achievemtps);
        str.LuckyRoll = data.LuckyRoll.ToString(inv);
        string[] times = new string[data.byTimes.Length];
        for (int i = 0; i < times.Length; i++)
        {
            times[i] = data.byTimes[i].ToString(inv);
        }
        str.byTimes = string.Join(",", times);
        str.Privilegenum = data.Privilegenum.ToString(inv);
        // "R" keeps enough digits for float.Parse to give back the same float.
        str.ShootDmd = data.ShootDmd.ToString("R", inv);
        str.ChallengeProgress = data.ChallengeProgress.ToString(inv);
        str.BoxIson = data.BoxIson.ToString(inv);
        str.TimeData = data.TimeData;
        str.PowerProgress = data.PowerProgress.ToString(inv);
        str.PowerCoin = data.PowerCoin.ToString(inv);
        str.DayADNum = data.DayADNum.ToString(inv);
        str.Dic_PPrefsStr = JsonMapper.ToJson(data.Dic_PPrefsStr);
        str.Dic_PPrefsInt = JsonMapper.ToJson(data.Dic_PPrefsInt);
        return str;
    }

    public static PlayerData Json2Data(PlayerStrData str)
    {
        // A PlayerStrData is also a PlayerStrData_Old, so the shared fields are parsed once there.
        PlayerData data = OldJson2Data(str);
        // Old saves have no byTimes, which leaves the PlayerData default in place.
        if (str.byTimes != null)
        {
            string[] times = str.byTimes.Split(',');
            data.byTimes = new int[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                data.byTimes[i] = int.Parse(times[i], inv);
            }
        }
        return data;
    }

    /// <summary>
    /// 缺少的字段（旧格式的 byTimes 等）保留 PlayerData 的默认值
    /// </summary>
    public static PlayerData OldJson2Data(PlayerStrData_Old str)
    {
        PlayerData data = new PlayerData();
        if (str.Level != null) data.Level = uint.Parse(str.Level, inv);
        if (str.Exp != null) data.Exp = BigInteger.Parse(str.Exp, inv);
        if (str.Glod != null) data.Glod = BigInteger.Parse(str.Glod, inv);
        if (str._Equipment != null) data._Equipment = uint.Parse(str._Equipment, inv);
        if (str.areaDates != null)
        {
            string[] areas = str.areaDates.Split(';');
            data.areaDates = new AreaDate[areas.Length];
            for (int i = 0; i < areas.Length; i++)
            {
                // lt[0] is the level and lt[1] the type, matching the order Data2Json writes.
                string[] lt = areas[i].Split(',');
                data.areaDates[i] = new AreaDate(uint.Parse(lt[0], inv), uint.Parse(lt[1], inv));
            }
        }
        if (str.PlayerName != null) data.PlayerName = str.PlayerName;
        if (str.MaxLevel != null) data.MaxLevel = uint.Parse(str.MaxLevel, inv);
        // IsNullOrEmpty is used rather than a null check because an empty task dictionary is saved
        // as "", and splitting that would give one empty entry for int.Parse.
        if (!string.IsNullOrEmpty(str.taskProgress))
        {
            // A fresh dictionary replaces the default, and a repeated key keeps the last value
            // instead of throwing.
            data.taskProgress = new Dictionary<int, int>();
            foreach (string kv in str.taskProgress.Split(','))
            {
                string[] p = kv.Split(':');
                data.taskProgress[int.Parse(p[0], inv)] = int.Parse(p[1], inv);
            }
        }
        if (str.achievemtps != null) data.achievemtps = JsonMapper.ToObject<List<Achievemt>>(str.achievemtps);
        if (str.LuckyRoll != null) data.LuckyRoll = int.Parse(str.LuckyRoll, inv);
        if (str.Privilegenum != null) data.Privilegenum = int.Parse(str.Privilegenum, inv);
        if (str.ShootDmd != null) data.ShootDmd = float.Parse(str.ShootDmd, inv);
        if (str.ChallengeProgress != null) data.ChallengeProgress = int.Parse(str.ChallengeProgress, inv);
        // bool.Parse reads the "True" or "False" text that bool.ToString wrote, and takes no
        // culture.
        if (str.BoxIson != null) data.BoxIson = bool.Parse(str.BoxIson);
        if (str.TimeData != null) data.TimeData = str.TimeData;
        if (str.PowerProgress != null) data.PowerProgress = int.Parse(str.PowerProgress, inv);
        if (str.PowerCoin != null) data.PowerCoin = int.Parse(str.PowerCoin, inv);
        if (str.DayADNum != null) data.DayADNum = int.Parse(str.DayADNum, inv);
        if (str.Dic_PPrefsStr != null) data.Dic_PPrefsStr = JsonMapper.ToObject<Dictionary<string, string>>(str.Dic_PPrefsStr);
        if (str.Dic_PPrefsInt != null) data.Dic_PPrefsInt = JsonMapper.ToObject<Dictionary<string, int>>(str.Dic_PPrefsInt);
        return data;
    }
}
