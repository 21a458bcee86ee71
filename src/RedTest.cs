/*
 * Recomputes main-screen red-dot badges from game data. Init prepares RedDotManager, runs one
 * pass, then registers RedDotEvent with Timer at a 0.5 interval. Each pass evaluates a condition,
 * stores it in MailManager through an OnClick method, and notifies RedDotManager for that badge
 * type, so the stored flags are overwritten on every pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedTest : MonoSingleton<RedTest>
{
    public void Init()
    {
        RedDotManager.Instance.Initilize();
        // Runs one pass immediately, so badges are set before the first timer tick.
        RedDotEvent(null);
        Timer.CallBackOfIntervalTimer(0.5f, RedDotEvent);
    }

    public void RedDotEvent(object[] ags)
    {
        OnClickUpRank(UpRankEvent());
        OnClickSign(SignEvent());
        // Without userInfo, the task check is skipped and the Task badge is set false.
        OnClickTask(NetSys.Instance.userInfo != null ? TaskEvent() : false);
        // Invite is always written as false here.
        OnClickInvite(false);
        OnClickChanllenge(ChanllengeShow());
    }

    #region 主界面红点逻辑判断
    public bool UpRankEvent()
    {
        if (MainData.Instance.GameData.Exp >= DataSys.ExpToUpLevel())
        {
            return true;
        }
        return false;
    }

    public bool SignEvent()
    {
        return Sign.Instance.RedDot();
    }

    public bool ChanllengeShow()
    {
        // True while ChallengeProgress ≤ MaxLevel: progress 5 with MaxLevel 5 shows the badge,
        // while 6 hides it.
        return MainData.Instance.GameData.ChallengeProgress <= MainData.Instance.GameData.MaxLevel;
    }

    public bool TaskEvent()
    {
        // Each pair is a task number and its required progress, e.g. task 4 needs 20; any match
        // raises the badge.
        if (Tasktrue(1, 1)
               || Tasktrue(2, 1)
               || Tasktrue(3, 1)
               || Tasktrue(4, 20)
               || Tasktrue(5, 3)
               || Tasktrue(6, 3))
        {
            return true;
        }
        if (TaskBox())
        {
            return true;
        }
        if (AchievementTrue())
        {
            return true;
        }
        return false;
    }

    private bool Tasktrue(int index, int progress)
    {
        // Task numbers are 1-based; a claimed task holds -1, so it fails every threshold here.
        if (MainData.Instance.GameData.taskProgress[index - 1] >= progress)
        {
            return true;
        }
        return false;
    }
    private bool TaskBox()
    {
        int claimedCount = 0;
        // The box badge shows only when all six tasks hold -1 (claimed) and BoxIson is false.
        for (int i = 0; i < 6; i++)
        {
            if (MainData.Instance.GameData.taskProgress[i] == -1)
            {
                claimedCount += 1;
            }
        }
        if (claimedCount == 6 && !MainData.Instance.GameData.BoxIson)
        {
            return true;
        }
        return false;
    }
    private bool AchievementTrue()
    {
        float rate;
        int powerGoal, maxLevel, target;
        bool islast;
        // Checks achievements 1..8 against the target DataSys gives for each one's current level.
        for (int i = 1; i < 9; i++)
        {
            Achievemt achie = MainData.Instance.GameData.achievemtps[i - 1];
            DataSys.SetAchievementsilder(i, achie.achilevel, out target, out maxLevel, out islast);
            // When islast is set, reaching target never raises the badge.
            if (achie.number >= target && !islast)
            {
                return true;
            }
        }
        // A rate of 1 or more also raises the badge; only rate is read.
        DataSys.AchievementNeedData(out rate, out powerGoal);
        if (rate >= 1)
        {
            return true;
        }
        return false;
    }

    public bool LuckEvent()
    {
        if (MainData.Instance.GameData.LuckyRoll > 0)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 一键清除红点
    public void OnClickChanllenge(bool ison)
    {
        // The flag is stored before NotifyAll, so observers that read MailManager, as the RedDot
        // classes do, see the new value.
        MailManager.Instance.SetChanllengeRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_Chanllenge);
    }

    public void OnClickSign(bool ison)
    {
        MailManager.Instance.SetSignkRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_Sign);
    }

    public void OnClickTask(bool ison)
    {
        MailManager.Instance.SetTaskRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_Task);
    }

    public void OnClickUpRank(bool ison)
    {
        MailManager.Instance.SetUpRankRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_UpRank);
    }

    public void OnClickShop(bool ison)
    {
        MailManager.Instance.SetShopRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_Shop);
    }

    public void OnClickInvite(bool ison)
    {
        MailManager.Instance.SetInviteRedDot(ison);
        RedDotManager.Instance.NotifyAll(RedDotType.Red_Invite);
    }
    #endregion
}
