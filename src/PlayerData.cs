using System;
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;

/// <summary>
/// 区域基础数据
/// </summary>
public struct AreaDate 
{
    /// <summary>
    /// 炮台等级
    /// </summary>
    public uint Level;
    /// <summary>
    /// 炮台类型
    /// </summary>
    public uint Type;
    public AreaDate(uint Level, uint Type) 
    {
        this.Level = Level;
        this.Type = Type;
    }
}
/// <summary>
/// 存档数据
/// </summary>
[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// 玩家总等级
    /// </summary>
    public uint Level;
    /// <summary>
    /// 当前次级Exp
    /// </summary>
    public BigInteger Exp;
    /// <summary>
    /// 玩家金币
    /// </summary>
    public BigInteger Glod;
    /// <summary>
    /// 玩家当前装备
    /// </summary>
    public uint _Equipment;
    /// <summary>
    /// 玩家区域数据
    /// </summary>
    public AreaDate[] areaDates;

    /// <summary>
    /// 玩家角色名
    /// </summary>
    public string PlayerName = "user";

    /// <summary>
    /// 历史最高击杀等级
    /// </summary>
    public uint MaxLevel;
    /// <summary>
    /// 存档时带入的任务数据
    /// </summary>
    public Dictionary<int, int> taskProgress;
    /// <summary>
    /// 存档时带入的成就数据
    /// </summary>
    public List<Achievemt> achievemtps;
    /// <summary>
    /// 幸运转盘可以转几次
    /// </summary>
    public int LuckyRoll;
    /// <summary>
    /// 每个炮台解锁次数
    /// </summary>
    public int[] byTimes;
    /// <summary>
    /// 特权等级
    /// </summary>
    public int Privilegenum;
    /// <summary>
    /// 点击发射的次数
    /// </summary>
    public float ShootDmd;
    /// <summary>
    /// 挑战等级
    /// </summary>
    public int ChallengeProgress;
    /// <summary>
    /// 自动挑战时宝箱是否开启
    /// </summary>
    public bool BoxIson;
    /// <summary>
    /// 存储时间
    /// </summary>
    public string TimeData;
    /// <summary>
    /// 存储Power
    /// </summary>
    public int PowerProgress;
    /// <summary>
    /// 存储Power
    /// </summary>
    public int PowerCoin;
    /// <summary>
    /// 广告正常显示时存储的次数
    /// </summary>
    public int DayADNum;
    /// <summary>
    /// 时间存储
    /// </summary>
    public Dictionary<string, string> Dic_PPrefsStr;
    /// <summary>
    /// 次数存储
    /// </summary>
    public Dictionary<string, int> Dic_PPrefsInt;

    public PlayerData()
    {
        Level = 0;
        Exp = 0;
        Glod = 10000;
        _Equipment = 2;
        // Fifteen slots; only the first starts with a level 1 robot, and the others are level 0,
        // which means empty.
        areaDates = new AreaDate[15];
        areaDates[0] = new AreaDate(1, 1);
        MaxLevel = 1;
        // Indexed by robot level; 64 slots limit levels to 0 to 63.
        byTimes = new int[64];
        taskProgress = new Dictionary<int, int>();
        achievemtps = new List<Achievemt>();
        // Six task entries and eight achievements, one per achievement type 1 to 8, starting at
        // tier 1.
        taskProgress.Add(0, 0);
        taskProgress.Add(1, 0);
        taskProgress.Add(2, 0);
        taskProgress.Add(3, 0);
        taskProgress.Add(4, 0);
        taskProgress.Add(5, 0);
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        achievemtps.Add(new Achievemt(1, 0));
        LuckyRoll = 3;
        Privilegenum = 0;
        ChallengeProgress = 1;
        // Starts at 1 so the first box goal is 14.
        PowerProgress = 1;
        PowerCoin = 0;
        BoxIson = false;
        DayADNum = 20;
        TimeData = "_@_@_@_@_@";
        Dic_PPrefsInt = new Dictionary<string, int>();
        Dic_PPrefsStr = new Dictionary<string, string>();
    }
}
public class Achievemt
{
    public int achilevel;
    public int number;
    public Achievemt(int achilevel, int number)
    {
        this.achilevel = achilevel;
        this.number = number;
    }
    /// <summary>
    /// The parameterless constructor is needed for deserialization.
    /// </summary>
    public Achievemt()
    {

    }
}
