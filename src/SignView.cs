/*
 * Shows and grants a seven-day cycle of diamond rewards. Show reads the cumulative sign count and
 * marks the cells of the current round. OnSignClick works only while Sign.RedDot reports the day
 * unclaimed. It picks the reward by the count modulo seven, doubles it when asked, stores the sign
 * time and the incremented count, reports the daily task and achievement, grants the diamonds and
 * refreshes the views. The count is the state both methods share, so it is saved before Show runs
 * again.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到界面逻辑，挂在 SignWnd 预制体根节点：7 天一轮的钻石奖励，看完视频领双倍
/// </summary>
public class SignView : MonoBehaviour
{
    /// <summary>
    /// 累计签到次数，存在 Dic_PPrefsInt
    /// </summary>
    const string SignNumPrefs = "SignNum";
    /// <summary>
    /// Reward per day of the round, indexed by the sign count modulo the array length, so the
    /// eighth sign (count 7) pays 20 again.
    /// </summary>
    static readonly int[] Rewards = { 20, 30, 40, 50, 60, 80, 100 };

    void Start()
    {
        Show();
    }

    public void OnSignClick(bool isDouble)
    {
        // 今天已经签过就什么也不做
        if (!SingLeton<Sign>.Instance.RedDot())
        {
            return;
        }
        int signCount = DataSys.GetTimeInt(SignNumPrefs);
        // Example: count 9 gives 9 % 7 = 2, a reward of 40, or 80 when doubled; the product is an
        // int before it becomes a BigInteger.
        BigInteger dmd = Rewards[signCount % Rewards.Length] * (isDouble ? 2 : 1);
        DataSys.SaveStr(Sign.SignDataPrefs, DateTime.Now.ToString());
        SingLeton<MainData>.Instance.GameData.Dic_PPrefsInt[SignNumPrefs] = signCount + 1;
        MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_DailyTast);
        MonoSingleton<UseTask>.Instance.EventAchievement(AchievementType.E_Daily);
        // The diamonds are added inside Paly, not here; true also plays the big-reward popup
        // before the icons fly.
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, transform, dmd, true);
        SingLeton<WindowSys>.Instance.GetWnd<SignWnd>().Refresh();
        MonoSingleton<RedTest>.Instance.OnClickSign(false);
        // Redraws after the new count is saved, so today's cell now shows Signed.
        Show();
    }

    /// <summary>
    /// 第 k 天的格子 Day&lt;k&gt;：NumTxt 显示奖励，本轮已签的显示 Signed
    /// </summary>
    void Show()
    {
        int signCount = DataSys.GetTimeInt(SignNumPrefs);
        // Cells already signed in this round; e.g. count 10 gives 3, so Day1 to Day3 show Signed.
        int signed = signCount % Rewards.Length;
        // 今天刚签完第 7 天时整轮显示已签，明天再从第 1 天开始
        if (signed == 0 && signCount > 0 && !SingLeton<Sign>.Instance.RedDot())
        {
            signed = Rewards.Length;
        }
        for (int i = 0; i < Rewards.Length; i++)
        {
            // Cells are found by the names Day1 to Day7, and a missing one is skipped rather than
            // failing.
            Transform day = transform.Find("MainPanel/Image/Days/Day" + (i + 1));
            if (day == null)
            {
                continue;
            }
            day.Find("NumTxt").GetComponent<Text>().text = "x" + Rewards[i];
            day.Find("Signed").gameObject.SetActive(i < signed);
        }
    }
}
