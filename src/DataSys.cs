/*
 * Computes and caches the game's numbers: turret stats and prices per level, enemy value ranges,
 * rank and privilege bonuses, rewards and achievement goals. It reads its inputs from the MainData
 * singleton's GameData, Rank_list and Dic_privilege. Turret and enemy values are kept in static
 * dictionaries. The recursive helpers Getfire, GetfireSpeed and GetEnemyMinData reuse those
 * dictionaries, so GetRobot and GetEnemy must create them first. The Buffer2Spend, Buffer2Fire and
 * Buffer2FireSpeed conversions all go through GetAllBuffer, which adds the privilege bonus for
 * GameData.Privilegenum to the rank bonus for the given level. The string and int helpers near the
 * end add a default entry to GameData's dictionaries for any key they are asked for that is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 数据计算查询
/// </summary>
public class DataSys
{
    /// <summary>
    /// 炮台数据
    /// </summary>
    static Dictionary<uint, Robot> Dic_robot;
    /// <summary>
    /// Set once by GetMaxRobot to the level-60 entry of Dic_robot; since it is the same object, its
    /// Spend is refreshed only when GetRobot(60) runs again.
    /// </summary>
    static Robot maxRobot;
    /// <summary>
    /// 进入场景创建地图是应创建那个关卡
    /// </summary>
    public static int MapCreatInt;

    /// <summary>
    /// 获取炮台数据
    /// <para>等级</para>
    /// </summary>
    /// <param name="level">等级</param>
    /// <returns>返回炮台数据</returns>
    public static Robot GetRobot(uint level)
    {
        // Getfire and GetfireSpeed index Dic_robot with no null check, so the dictionary has to
        // exist before they are called below.
        if (Dic_robot == null)
        {
            Dic_robot = new Dictionary<uint, Robot>();
        }
        if (Dic_robot.ContainsKey(level))
        {
            // Spend is recomputed on every hit because it depends on GameData.byTimes, which can
            // change between calls; fire and fireSpeed stay as first computed.
            Dic_robot[level].Spend = GetSpend(level);
            return Dic_robot[level];
        }
        else
        {
            // Members are evaluated in order, so fire and fireSpeed recurse down through lower
            // levels using any of them already cached.
            Robot robot = new Robot()
            {
                level = level,
                fire = Getfire(level),
                fireSpeed = GetfireSpeed(level),
                Spend = GetSpend(level)
            };
            // Only the requested level is stored; the intermediate levels visited by the recursion
            // are not added.
            Dic_robot.Add(level, robot);
            return robot;
        }
    }
    /// <summary>
    /// 获取伤害
    /// </summary>
    private static BigInteger Getfire(uint level)
    {
        // Level 0 has no turret; it logs and yields zero damage.
        if (level == 0)
        {
            Debug.Log("数据错去");
            return 0;
        }
        else if (level == 1)
        {
            return 5;
        }
        else
        {
            if (Dic_robot.ContainsKey(level))
            {
                return Dic_robot[level].fire;
            }
            else
            {
                // Damage doubles per level from 5 at level 1, i.e. 5 * 2^(level-1): level 4 gives
                // 40. BigInteger keeps level 60 (5 * 2^59) exact.
                return Getfire(level - 1) * 2;
            }
        }
    }
    /// <summary>
    /// 获取射速
    /// </summary>
    private static float GetfireSpeed(uint level)
    {
        if (Dic_robot.ContainsKey(level))
        {
            return Dic_robot[level].fireSpeed;
        }
        else
        {
            if (level == 1)
            {
                return 0.5f;
            }
            else
            {
                // Fire speed is capped at 4 from level 30 upward.
                if (level >= 30)
                {
                    return 4;
                }
                else
                {
                    // Each level below 30 adds 0.12 to level 1's 0.5: level 2 is 0.62 and level 29
                    // is 3.86, after which level 30 jumps to the cap of 4.
                    return GetfireSpeed(level - 1) + 0.12f;
                }
            }
        }
    }
    /// <summary>
    /// 金币 花费
    /// </summary>
    /// <param name="level">等级</param>
    /// <returns> 返回上次解锁价格 </returns>
    private static BigInteger GetSpend(uint level)
    {
        // level must be below the length of byTimes (64 in a new PlayerData). The double price is
        // truncated toward zero when converted to BigInteger.
        return new BigInteger(EndSpend(level, SingLeton<MainData>.Instance.GameData.byTimes[(int)level]));
    }
    /// <summary>
    /// 获取价格
    /// </summary>
    public static double GetSpendTransform(uint level)
    {
        if (level == 1)
        {
            return 100;
        }
        // Base price grows exponentially: level 2 gives 135 * 2.7^2.27, about 1287.
        return 135 * Math.Pow(2.7, 1.135 * level);

    }
    /// <summary>
    /// 最终价格
    /// </summary>
    public static double EndSpend(uint level, int ByTimes)
    {
        // Each past purchase raises the price by a factor of 2.7^0.04 for level 1 and 2.7^0.08 for
        // other levels. After 10 purchases, level 1 costs about 100 * 1.488 = 149 and level 2
        // about 1287 * 2.213 = 2848.
        if (level == 1)
        {
            return GetSpendTransform(level) * Math.Pow(2.7, ByTimes * 0.04);
        }
        else
        {
            return GetSpendTransform(level) * Math.Pow(2.7, ByTimes * 0.08);
        }
    }

    /// <summary>
    /// 多项解锁价格
    /// </summary>
    /// <param name="level">开始解锁等级</param>
    /// <param name="number">数量</param>
    /// <returns> 返回 需要花费价格</returns>
    private static BigInteger LargeRobot(uint level, uint number)
    {
        // Both branches make the same call with the level's current Spend, so the result does not
        // depend on which side of 10 the level is.
        if (level < 10)
        {
            return BigIntegers.MathfPow(GetRobot(level).Spend, 3, (int)number);
        }
        else
        {
            return BigIntegers.MathfPow(GetRobot(level).Spend, 3, (int)number);
        }
    }
    /// <summary>
    /// 获得 炮台挂机奖励
    /// </summary>
    public static void GetRobotAward(uint level, out BigInteger dmd, out BigInteger coin)
    {
        // Diamonds scale linearly with level. The coin reward is the price of the turret at the
        // integer average of MaxLevel and Level: MaxLevel 9 and Level 4 give GetRobot(6).Spend.
        dmd = level * 100;//钻石
        coin = GetRobot((SingLeton<MainData>.Instance.GameData.MaxLevel +
            SingLeton<MainData>.Instance.GameData.Level) / 2).Spend;//金币
    }
    public static Robot GetMaxRobot()
    {
        if (maxRobot == null)
        {
            // Level 60 is fixed here and cached after the first call.
            maxRobot = GetRobot(60);
        }
        return maxRobot;
    }
    /// <summary>
    /// 计算所有炮台伤害
    /// </summary>
    /// <returns> 返回所有炮台伤害 </returns>
    public static BigInteger AllFire()
    {
        BigInteger dmg = 0;
        // Adds the base damage of every area slot holding a turret. Empty slots (level 0) are
        // skipped, and no rank or privilege bonus is applied. A new PlayerData has only slot 0 at
        // level 1, so it totals 5.
        for (int i = 0; i < SingLeton<MainData>.Instance.GameData.areaDates.Length; i++)
        {
            if (SingLeton<MainData>.Instance.GameData.areaDates[i].Level > 0)
            {
                dmg += GetRobot(SingLeton<MainData>.Instance.GameData.areaDates[i].Level).fire;
            }
        }
        return dmg;
    }
    /// <summary>
    /// Cache of enemy ranges per stage, created lazily by GetEnemy and read by GetEnemyMinData.
    /// </summary>
    static Dictionary<int, EnemyData> Dic_EntityData;
    /// <summary>
    /// 获取敌人数据
    /// </summary>
    /// <param name="level">层数</param>
    /// <returns>返回最大最小值</returns>
    public static EnemyData GetEnemy(int level)
    {
        // GetEnemyMinData reads Dic_EntityData without a null check, so it is created here first.
        if (Dic_EntityData == null)
        {
            Dic_EntityData = new Dictionary<int, EnemyData>();
        }
        if (Dic_EntityData.ContainsKey(level))
        {
            return Dic_EntityData[level];
        }
        else
        {
            // Max is the next stage's Min, so consecutive ranges join: stage n's Max equals stage
            // n+1's Min.
            EnemyData enemy = new EnemyData()
            {
                Min = GetEnemyMinData(level),
                Max = GetEnemyMinData(level + 1),
            };
            Dic_EntityData.Add(level, enemy);
            return enemy;
        }
    }
    /// <summary>
    /// 获取敌人最小数值
    /// </summary>
    /// <param name="level">层数</param>
    /// <returns>敌人最小值</returns>
    private static BigInteger GetEnemyMinData(int level)
    {
        if (level == 0)
        {
            return 1;
        }
        else
        {
            if (Dic_EntityData.ContainsKey(level))
            {
                return Dic_EntityData[level].Min;
            }
            else
            {
                // Each stage multiplies by 3.65, with the multiply done before the integer divide.
                // Min(1) = 3, Min(2) = 1095/100 = 10 and Min(3) = 3650/100 = 36, so stage 1 spans
                // 3 to 10.
                return GetEnemyMinData(level - 1) * 365 / 100;
            }
        }
    }
    /// <summary>
    /// 克隆图片到Tran下
    /// </summary>
    /// <param name="level">机甲等级</param>
    /// <param name="trans">需要添加图片的 载体</param>
    /// <returns>生成的对对象</returns>
    public static GameObject SetFighterImg(uint level, Transform trans)
    {
        // trans must carry an Image component. The sprite is swapped in place and trans's own
        // GameObject is returned; nothing is instantiated.
        trans.GetComponent<Image>().sprite = Resources.Load<Sprite>("png/mecha-" + level);
        return trans.gameObject;
    }
    /// <summary>
    /// Filled by GetBuffer4Rank. Entries are never updated once added, so they keep the Rank_list
    /// values read on the first lookup of each level.
    /// </summary>
    public static Dictionary<uint, RankBuffer> Dic_rankBuffer;
    /// <summary>
    /// 获取限制时间内在阶级buffer key fire buferssale saleBuff fireSpeed fireSpeedbuff
    /// </summary>
    public static void GetBuffer4Rank(uint level, out float fire, out float Sale, out float FireSpeed)
    {
        fire = 0;
        Sale = 0;
        FireSpeed = 0;
        if (Dic_rankBuffer == null)
        {
            Dic_rankBuffer = new Dictionary<uint, RankBuffer>();
        }
        if (Dic_rankBuffer.ContainsKey(level))
        {
            fire = Dic_rankBuffer[level].Fire;
            Sale = Dic_rankBuffer[level].Sale;
            FireSpeed = Dic_rankBuffer[level].FireSpeed;
            return;
        }
        // Rank entries level, level-1 and level-2 are applied in that order. Each entry's Type
        // selects which output receives its AMP: 1 for fire, 2 for Sale, 3 for FireSpeed.
        switch (SingLeton<MainData>.Instance.Rank_list[(int)level].Type)
        {
            case 1:
                fire = (float)SingLeton<MainData>.Instance.Rank_list[(int)level].AMP;
                break;
            case 2:
                Sale = (float)SingLeton<MainData>.Instance.Rank_list[(int)level].AMP;

                break;
            case 3:
                FireSpeed = (float)SingLeton<MainData>.Instance.Rank_list[(int)level].AMP;

                break;
            default:
                break;
        }
        // level is a uint, so level-1 wraps for level 0; cast to int the result is -1 and this
        // block is skipped. The same holds for level-2 at levels 0 and 1.
        if ((int)(level - 1) >= 0)
        {
            switch (SingLeton<MainData>.Instance.Rank_list[(int)level - 1].Type)
            {
                case 1:
                    fire = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 1].AMP;
                    break;
                case 2:
                    Sale = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 1].AMP;

                    break;
                case 3:
                    FireSpeed = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 1].AMP;

                    break;
                default:
                    break;
            }
        }
        if ((int)(level - 2) >= 0)
        {
            // Being applied last, an older rank overwrites a newer one of the same Type. Types 1,
            // 2, 1 with AMP 10, 3, 6 at ranks 5, 4, 3 give fire 6 and Sale 3.
            switch (SingLeton<MainData>.Instance.Rank_list[(int)level - 2].Type)
            {
                case 1:
                    fire = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 2].AMP;
                    break;
                case 2:
                    Sale = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 2].AMP;
                    break;
                case 3:
                    FireSpeed = (float)SingLeton<MainData>.Instance.Rank_list[(int)level - 2].AMP;
                    break;
                default:
                    break;
            }
        }
        // The combined result is cached so later calls return at the check above.
        Dic_rankBuffer.Add(level, new RankBuffer(fire, Sale, FireSpeed));
    }
    /// <summary>
    /// 获取特权等级
    /// </summary>
    public static void GetPrivilege(int level, out float fire, out float Sale, out float FireSpeed)
    {
        fire = 0;
        Sale = 0;
        FireSpeed = 0;
        // Levels 0 to 2 return fixed values and never touch Dic_privilege.
        if (level == 0)
        {
            fire = 0;
            Sale = 0;
            FireSpeed = 0;
            return;
        }
        else if (level == 1)
        {
            fire = 5;
            Sale = 0;
            FireSpeed = 0;
            return;
        }
        else if (level == 2)
        {
            fire = 5;
            Sale = 0;
            FireSpeed = 5;
            return;
        }
        // Each tier of three levels maps to one Dic_privilege entry. The indexes are clamped so
        // that levels 27 and up read entry 8 for both p_1 and p_2, and the keys used must exist in
        // Dic_privilege.
        Privilege p_2 = SingLeton<MainData>.Instance.Dic_privilege[Mathf.Min(8, (level / 3))];
        Privilege p_1 = SingLeton<MainData>.Instance.Dic_privilege[Mathf.Min(9, (level / 3)) - 1];

        // level%3 gives the step within a tier: 1 takes only fireUp from tier level/3, 2 adds that
        // tier's fireSpeed, and 0 takes all three values from the tier before. Level 7 gives fire
        // from entry 2, with Sale and FireSpeed from entry 1.
        switch (level % 3)
        {
            case 0:
                fire = p_1.fireUp;
                Sale = p_1.robotSpend;
                FireSpeed = p_1.fireSpeed;
                break;
            case 2:
                fire = p_2.fireUp;
                FireSpeed = p_2.fireSpeed;
                break;
            case 1:
                fire = p_2.fireUp;
                break;
        }
        // Every level that reaches here is at least 3. Any Sale or FireSpeed still zero, including
        // a zero read from p_2, is taken from the previous tier p_1.
        if (level / 3 - 1 >= 0)
        {
            if (Sale == 0)
            {
                Sale = p_1.robotSpend;
            }
            if (FireSpeed == 0)
            {
                FireSpeed = p_1.fireSpeed;
            }
        }

    }
    /// <summary>
    /// 获取所有加成
    /// <para>当前等级 输出Mecha加成, Sale出售加成, FireSpeed开火速度加成</para>
    /// </summary>
    /// <param name="level">当前等级</param>
    /// <param name="fire">输出Mecha加成</param>
    /// <param name="Sale">出售加成</param>
    /// <param name="FireSpeed">开火速度加成</param>
    public static void GetAllBuffer(uint level, out float fire, out float Sale, out float FireSpeed)
    {
        // Both sources return percentages that are simply added: privilege fire 5 plus rank fire
        // 10 gives fire 15.
        GetPrivilege(SingLeton<MainData>.Instance.GameData.Privilegenum, out float f, out float s, out float fs);
        GetBuffer4Rank(level, out float F, out float S, out float Fs);
        fire = f + F;
        Sale = s + S;
        FireSpeed = fs + Fs;
    }
    /// <summary>
    /// 获取等级图标
    /// </summary>
    public static void GetRankSprite(Text rankTxt, Image careericon, Text TxtCareer, bool isNext = false)
    {
        // With isNext the following rank is shown, so Rank_list must have an entry at Level+1.
        int level = (int)SingLeton<MainData>.Instance.GameData.Level;
        if (isNext)
        {
            level++;
        }
        rankTxt.text = SingLeton<MainData>.Instance.Rank_list[level].Name;
        careericon.sprite = Resources.Load<Sprite>("png/" + SingLeton<MainData>.Instance.Rank_list[level].Icon);
        TxtCareer.text = SingLeton<MainData>.Instance.Rank_list[level].LuoMa;
    }
    /// <summary>
    /// 获取等级图标
    /// </summary>
    public static void GetRankSprite(Image careericon, Text TxtCareer, bool isNext = false)
    {
        int level = (int)SingLeton<MainData>.Instance.GameData.Level;
        if (isNext)
        {
            level++;
        }
        careericon.sprite = Resources.Load<Sprite>("png/" + SingLeton<MainData>.Instance.Rank_list[level].Icon);
        TxtCareer.text = SingLeton<MainData>.Instance.Rank_list[level].LuoMa;
    }
    //时间写入读取
    public static void SaveStr(string str, string savedata)
    {
        if (!SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.ContainsKey(str))
        {
            // Adds the key with a DateTime.MinValue string before overwriting it, so the net
            // effect is storing savedata under str.
            SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.Add(str, DateTime.MinValue.ToString());
        }
        SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr[str] = savedata;
    }
    public static string GetSaveStr(string str)
    {
        if (!SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.ContainsKey(str))
        {
            // A missing key is created with DateTime.MinValue formatted in the current culture, so
            // callers that parse it as a date get the earliest time.
            SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.Add(str, DateTime.MinValue.ToString());
        }
        return SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr[str];
    }
    public static string GetTimeStr(string str)
    {
        if (!SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.ContainsKey(str))
        {
            SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr.Add(str, DateTime.MinValue.ToString());
        }
        string temp = SingLeton<MainData>.Instance.GameData.Dic_PPrefsStr[str];
        // A stored null is replaced in the returned value only; the dictionary entry itself stays
        // null.
        if (temp == null)
        {
            temp = DateTime.MinValue.ToString();
        }
        return temp;
    }
    //次数
    public static int GetTimeInt(string str)
    {
        if (!SingLeton<MainData>.Instance.GameData.Dic_PPrefsInt.ContainsKey(str))
        {
            // Missing counters are created at 0, so later reads and writes by key find an entry.
            SingLeton<MainData>.Instance.GameData.Dic_PPrefsInt.Add(str, 0);
        }
        if (SingLeton<MainData>.Instance.GameData.Dic_PPrefsInt[str] == 0)
        {

            return 0;
        }
        return SingLeton<MainData>.Instance.GameData.Dic_PPrefsInt[str];
    }
    public static void AchievenmtGetD(int index, int level, out int Diamond, out int power)
    {
        int temppower = 0;
        // Base power per achievement type 1 to 8; any other index keeps 0.
        switch (index)
        {
            case 1:
                temppower = 15;
                break;
            case 2:
                temppower = 10;
                break;
            case 3:
                temppower = 5;
                break;
            case 4:
                temppower = 5;
                break;
            case 5:
                temppower = 10;
                break;
            case 6:
                temppower = 15;
                break;
            case 7:
                temppower = 10;
                break;
            case 8:
                temppower = 10;
                break;
        }
        // Both rewards grow with the tier: index 1 at level 2 gives 300 diamonds and 15 + 10 = 25
        // power.
        Diamond = level * 100 + 100;
        power = temppower + 5 * level;
    }
    //成就bux
    public static bool AchievementNeedData(out float slider, out int next)
    {
        int level = SingLeton<MainData>.Instance.GameData.PowerProgress;
        int Power = SingLeton<MainData>.Instance.GameData.PowerCoin;
        // The goal grows quadratically with PowerProgress: 14 at level 1 and 20 at level 2. L^2 +
        // 3L + 10 has no integer root, so the division below never divides by zero.
        next = level * level + 3 * level + 10;

        if (Power >= next)
        {
            slider = 1;
            return true;
        }
        // Float division gives the progress fraction, e.g. 7 of 14 gives 0.5.
        slider = (float)Power / next;
        return false;
    }
    //成就领取
    public static void GetAchievementBox()
    {
        // Only when the goal is met does it pass next to the collect effect, advance PowerProgress
        // and subtract next from PowerCoin; any surplus power carries over to the next goal.
        if (AchievementNeedData(out _, out int next))
        {
            MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd,
                SingLeton<WindowSys>.Instance.GetWnd<TaskWnd>().SelfTransform, next, true);
            SingLeton<MainData>.Instance.GameData.PowerProgress++;
            SingLeton<MainData>.Instance.GameData.PowerCoin -= next;
        }
    }
    /// <summary>
    /// 获取成就达成条件
    /// <para>当前达到等级</para>
    /// </summary>
    /// <param name="index">成就类型</param>
    /// <param name="achieveLevel">当前达到等级</param>
    /// <param name="targetLevel">目标等级</param>
    /// <returns>返回面板 string</returns>
    public static string SetAchievementsilder(int index, int achieveLevel, out int targetLevel, out int maxlevel, out bool isFull)
    {
        int nextLevel = 0;
        int tierCount = 0;
        isFull = false;
        string s_end = "";
        // An index outside 1 to 8 matches no case and returns an empty string, with targetLevel
        // and maxlevel at 0 and isFull false.
        switch (index)
        {
            //1
            case 1:
                {
                    // achieveLevel is the current achievement tier; past the last listed tier isFull is
                    // set and the last goal is kept.
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 3;
                            break;
                        case 2:
                            nextLevel = 5;
                            break;
                        case 3:
                            nextLevel = 10;
                            break;
                        case 4:
                            nextLevel = 20;
                            break;
                        case 5:
                            nextLevel = 50;
                            break;
                        case 6:
                            nextLevel = 100;
                            break;
                        case 7:
                            nextLevel = 200;
                            break;
                        case 8:
                            nextLevel = 500;
                            break;
                        case 9:
                            nextLevel = 1000;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 1000;
                            break;
                    }
                }
                s_end = LanguageSys.GetLanguage(30) + nextLevel + LanguageSys.GetLanguage(31) + LanguageSys.GetLanguage(32);
                // tierCount equals the number of listed tiers, so any achieveLevel above it
                // reaches the default case and sets isFull.
                tierCount = 9;
                break;
            //2
            case 2:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 500;
                            break;
                        case 2:
                            nextLevel = 1000;
                            break;
                        case 3:
                            nextLevel = 5000;
                            break;
                        case 4:
                            nextLevel = 10000;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 10000;
                            break;
                    }
                }
                // Types 2 and 3 share goals and suffix strings and differ only in the first
                // language entry.
                tierCount = 4;
                s_end = LanguageSys.GetLanguage(33) + nextLevel + LanguageSys.GetLanguage(34) +
                    LanguageSys.GetLanguage(35);

                break;
            //3
            case 3:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 500;
                            break;
                        case 2:
                            nextLevel = 1000;
                            break;
                        case 3:
                            nextLevel = 5000;
                            break;
                        case 4:
                            nextLevel = 10000;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 10000;
                            break;
                    }
                }
                tierCount = 4;
                s_end = LanguageSys.GetLanguage(36) + nextLevel + LanguageSys.GetLanguage(34) +
                    LanguageSys.GetLanguage(35);
                break;
            //4
            case 4:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 3;
                            break;
                        case 2:
                            nextLevel = 7;
                            break;
                        case 3:
                            nextLevel = 15;
                            break;
                        case 4:
                            nextLevel = 30;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 30;
                            break;
                    }
                }
                tierCount = 4;
                s_end = LanguageSys.GetLanguage(38) + nextLevel + LanguageSys.GetLanguage(39);

                break;
            //5
            case 5:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 10;
                            break;
                        case 2:
                            nextLevel = 20;
                            break;
                        case 3:
                            nextLevel = 30;
                            break;
                        case 4:
                            nextLevel = 50;
                            break;
                        case 5:
                            nextLevel = 60;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 60;
                            break;
                    }
                }
                tierCount = 5;
                s_end = LanguageSys.GetLanguage(40) + LanguageSys.GetLanguage(41) + nextLevel + LanguageSys.GetLanguage(42);
                break;
            //6
            case 6:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 1;
                            break;
                        case 2:
                            nextLevel = 3;
                            break;
                        case 3:
                            nextLevel = 5;
                            break;
                        case 4:
                            nextLevel = 10;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 10;
                            break;
                    }
                }
                tierCount = 4;
                s_end = LanguageSys.GetLanguage(43) + nextLevel + LanguageSys.GetLanguage(37);

                break;
            //7
            case 7:
                {
                    switch (achieveLevel)
                    {
                        case 1:
                            nextLevel = 10;
                            break;
                        case 2:
                            nextLevel = 30;
                            break;
                        case 3:
                            nextLevel = 50;
                            break;
                        case 4:
                            nextLevel = 100;
                            break;
                        case 5:
                            nextLevel = 200;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 200;
                            break;
                    }
                }
                tierCount = 5;
                s_end = LanguageSys.GetLanguage(44) + nextLevel;

                break;
            //8
            case 8:
                {
                    switch (achieveLevel)
                    {

                        case 1:
                            nextLevel = 10000;
                            break;
                        case 2:
                            nextLevel = 50000;
                            break;
                        case 3:
                            nextLevel = 100000;
                            break;
                        case 4:
                            nextLevel = 200000;
                            break;
                        default:
                            isFull = true;
                            nextLevel = 200000;
                            break;

                    }
                }
                tierCount = 4;
                s_end = LanguageSys.GetLanguage(45) + nextLevel + LanguageSys.GetLanguage(46);
                break;
        }
        // The out values are assigned once after the switch, so every path sets them.
        targetLevel = nextLevel;
        maxlevel = tierCount;
        return s_end;
    }
    /// <summary>
    /// 获取指定特权
    /// </summary>
    public static void GetPrivilege(int level, out BigInteger spend, out int p)
    {
        // The level is 1-based here; after the decrement each tier covers three levels in the
        // order damage, fire speed, price bonus.
        level--;
        // Level 5 becomes 4, which is tier 1 with remainder 1, so p is that tier's fireSpeed.
        // Level 0 becomes -1: C# gives -1/3 = 0 and -1%3 = -1, so p stays 0 and spend is tier 0's.
        Privilege privilege = SingLeton<MainData>.Instance.Dic_privilege[level / 3];
        p = 0;
        switch (level % 3)
        {
            case 0:
                p = privilege.fireUp;
                break;
            case 1:
                p = privilege.fireSpeed;
                break;
            case 2:
                p = privilege.robotSpend;
                break;
        }
        spend = privilege.Spend;
    }
    /// <summary>
    /// 根据 价格 buffer换算最终实际炮台价格
    /// <para>Spend花费价格</para>
    /// </summary>
    public static BigInteger Buffer2Spend(BigInteger spend)
    {
        GetAllBuffer(SingLeton<MainData>.Instance.GameData.Level, out float fire, out float Sale, out float FireSpeed);
        // Sale is a percent discount. The float-to-BigInteger cast truncates, so 1000 with Sale
        // 12.5 gives 1000 * 87 / 100 = 870. Multiplying before dividing keeps the precision.
        return spend * (BigInteger)(100 - Sale) / 100;
    }
    /// <summary>
    /// 根据 射速 buffer换算最终实际射速
    /// <para>speed原始速度</para>
    /// </summary>

    public static float Buffer2FireSpeed(float speed)
    {
        GetAllBuffer(SingLeton<MainData>.Instance.GameData.Level, out float fire, out float Sale, out float FireSpeed);
        // Converts shots per second into seconds between shots, shortened by the FireSpeed
        // percent: speed 0.5 with FireSpeed 10 gives 2 * 0.9 = 1.8.
        float temp = (1 / speed) * (1 - FireSpeed * 0.01f);
        // While TimeSys.GetTime(1) is now or later, the interval is halved, which doubles the fire
        // rate.
        if (TimeSys.GetTime(1) - DateTime.Now >= TimeSpan.Zero)
        {
            temp *= 0.5f;
        }
        return temp;
    }
    /// <summary>
    /// 根据 伤害 buffer换算最终实际伤害
    /// <para>fire原始伤害</para>
    /// </summary>
    public static BigInteger Buffer2Fire(BigInteger _fire)
    {
        GetAllBuffer(SingLeton<MainData>.Instance.GameData.Level, out float fire, out float Sale, out float FireSpeed);
        // The fire bonus raises damage by its percent, with truncation: 40 with fire 25 gives 40 *
        // 125 / 100 = 50.
        return _fire * (BigInteger)(100 + fire) / 100;
    }
    /// <summary>
    /// 离线可获得的价格
    /// <para>hours离线时间</para>
    /// </summary>
    public static BigInteger OffLineIncome(int hours)
    {
        // Uses unbuffed total damage per hour of absence.
        return hours * AllFire();
    }
    /// <summary>
    /// 当前挑战计数
    /// <para>Now当前进度，Next下一个Boss</para>
    /// </summary>
    public static void ChallengeProgress(out int Now, out int Next)
    {
        // Progress moves in blocks of 10: progress 1 to 10 gives Now 0 and Next 100, and 11 gives
        // 100 and 200. Progress 0 still gives 0 and 100, since C# truncates -1/10 to 0.
        int level = (SingLeton<MainData>.Instance.GameData.ChallengeProgress - 1) / 10;
        int next = (SingLeton<MainData>.Instance.GameData.ChallengeProgress - 1) / 10 + 1;
        Now = level * 100;
        Next = next * 100;
    }
    /// <summary>
    /// 升级所需经验值
    /// </summary>
    public static BigInteger ExpToUpLevel()
    {
        // The cost uses the next rank's Fire, so Rank_list must hold index Level+1. It equals 200
        // * Fire * (Level+1).
        int levelNow = (int)SingLeton<MainData>.Instance.GameData.Level + 1;
        return 200 * SingLeton<MainData>.Instance.Rank_list[levelNow].Fire * levelNow;
    }
    /// <summary>
    /// 升级
    /// </summary>
    public static void UpLevel()
    {
        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Lock, false);
        // The cost is taken before Level is raised; the reverse order would charge the following
        // rank's cost.
        SingLeton<MainData>.Instance.GameData.Exp -= ExpToUpLevel();
        SingLeton<MainData>.Instance.GameData.Level += 1;
    }
    /// <summary>
    /// 离线进入游戏可以获取的金币
    /// </summary>
    public static BigInteger OfflineCoin()
    {
        // At least 60 * 20 = 1200 coins, even when no turret is placed.
        return 60 * BigInteger.Max(20, AllFire());
    }
    /// <summary>
    /// 获取战车等级
    /// </summary>
    /// <returns></returns>
    public static int MacheLevel()
    {
        // The int cast keeps MaxLevel - 8 from wrapping as a uint. For MaxLevel 12 with
        // byTimes[60] at 0, the result is 12 - 7 = 5, and each byTimes[60] purchase lowers it by
        // one.
        if ((int)SingLeton<MainData>.Instance.GameData.MaxLevel - 8 >= 0) {
            return (int)SingLeton<MainData>.Instance.GameData.MaxLevel -
                Mathf.Max(1, 7 + SingLeton<MainData>.Instance.GameData.byTimes[60]);
        }
        return 1;
    }
}
/// <summary>
/// Cached result of GetBuffer4Rank for one rank level, holding the same three percentages it
/// outputs.
/// </summary>
public class RankBuffer
{
    public float Fire;
    public float Sale;
    public float FireSpeed;
    public RankBuffer(float Fire, float Sale, float FireSpeed)
    {
        this.Fire = Fire;
        this.Sale = Sale;
        this.FireSpeed = FireSpeed;
    }
}
public static class InitDataStr
{
    public static string coinIcon = "Canvas/View/MainWnd(Clone)/MainPanel/game-top-bg/CoinBG/CollectTarget1";
    public static string dmdIcon = "Canvas/View/MainWnd(Clone)/MainPanel/game-top-bg/dmdBGBtn/dmdTarget";
}
