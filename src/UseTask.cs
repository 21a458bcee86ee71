/*
 * Tracks daily task counters and achievement counters in the shared game data. InitTask must run
 * first: it resets daily progress when the saved day is not today, starts one watcher coroutine
 * per task through MyTask, and loads saved progress into dic_Task. BtnOnClick then raises a task's
 * counter in dic_Task and taskProgress together, and each watcher calls its action once the
 * counter equals its target. The achievement methods change achievemtps entries, skipping any
 * entry whose number is -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseTask : MonoSingleton<UseTask>
{
    //任务建立字典
    public Dictionary<TastType, int> dic_Task;

    IEnumerator TaskOne(TastType tast, int number, Action e)
    {
        if (!dic_Task.ContainsKey(tast))
        {
            dic_Task.Add(tast, 0);
        }

        while (true)
        {
            // The check is an exact match on each frame, so the action runs when the counter
            // reaches number, e.g. 20 for E_BuyMechaTast. A counter that is already past number
            // never matches.
            if (dic_Task[tast] == number)
            {
                e();
                break;
            }
            yield return null;
        }
    }

    private void DealWithTaskOneFinished()
    {
        Debug.Log("测试");
    }

    private void GetDiamond()
    {
    }



    public void BtnOnClick(TastType type)
    {
        if (dic_Task.ContainsKey(type))
        {
            // A saved progress of -1 stops counting for that task.
            if (SingLeton<MainData>.Instance.GameData.taskProgress[(int)type] == -1)
                return;
            dic_Task[type]++;
            SingLeton<MainData>.Instance.GameData.taskProgress[(int)type]++;
        }
        else
            Debug.LogWarning("没有建立当前任务");
    }

    //成就任务事件
    public void EventAchievement(AchievementType type)
    {
        if (SingLeton<MainData>.Instance.GameData.achievemtps[(int)type].number == -1)
            return;
        SingLeton<MainData>.Instance.GameData.achievemtps[(int)type].number++;
    }

    //成就金币累计事件
    public void EventAchievementMoney(int money)
    {
        if (SingLeton<MainData>.Instance.GameData.achievemtps[(int)AchievementType.E_Money].number == -1)
            return;
        SingLeton<MainData>.Instance.GameData.achievemtps[(int)AchievementType.E_Money].number += money;
    }

    //等级最大达成
    public void EventAchievementMechaLevel()
    {
        if (SingLeton<MainData>.Instance.GameData.achievemtps[(int)AchievementType.E_MechaLevel].number == -1)
            return;
        // Overwrites rather than adds: the entry takes the current MaxLevel cast to int.
        SingLeton<MainData>.Instance.GameData.achievemtps[(int)AchievementType.E_MechaLevel].number = (int)SingLeton<MainData>.Instance.GameData.MaxLevel;
    }

    public void InitTask()
    {
        dic_Task = new Dictionary<TastType, int>();
        
        if (!IsOneDay())
        {
            RefreshDayTask();
        }
        // TaskOne adds a missing key with 0 and the loop below adds the saved progress, so each
        // counter ends at taskProgress[i] whether the watcher or the loop runs first.
        new MyTask(TaskOne(TastType.E_DailyTast, 1, GetDiamond), true);
        new MyTask(TaskOne(TastType.E_LuckyDrawTast, 1, GetDiamond), true);
        new MyTask(TaskOne(TastType.E_ShareTast, 1, GetDiamond), true);
        new MyTask(TaskOne(TastType.E_BuyMechaTast, 20, GetDiamond), true);
        new MyTask(TaskOne(TastType.E_CompositeTast, 3, GetDiamond), true);
        new MyTask(TaskOne(TastType.E_DoubleSpeedTast, 3, GetDiamond), true);
        
        // Indices 0 to 5 are cast to TastType, matching the six slots RefreshDayTask clears.
        for (int i = 0; i < 6; i++)
        {
            if (!dic_Task.ContainsKey((TastType)i))
            {
                dic_Task.Add((TastType)i, 0);
            }
            dic_Task[(TastType)i] += SingLeton<MainData>.Instance.GameData.taskProgress[i];
        }
       
    }

    public void RefreshDayTask()
    {
        SingLeton<MainData>.Instance.GameData.taskProgress[0] = 0;
        SingLeton<MainData>.Instance.GameData.taskProgress[1] = 0;
        SingLeton<MainData>.Instance.GameData.taskProgress[2] = 0;
        SingLeton<MainData>.Instance.GameData.taskProgress[3] = 0;
        SingLeton<MainData>.Instance.GameData.taskProgress[4] = 0;
        SingLeton<MainData>.Instance.GameData.taskProgress[5] = 0;
        // Today's date is stored under oldday, so IsOneDay returns true until the date changes.
        DataSys.SaveStr("oldday", DateTime.Today.ToString());
    }

    bool IsOneDay()
    {
        DateTime oldday = DateTime.Parse(DataSys.GetTimeStr("oldday"));
        DateTime newday = DateTime.Today;
        // Comparing year, month and day is the same as comparing dates, so any time of day on the
        // same date counts as the same day.
        bool sameYear = oldday.Year == newday.Year;
        bool sameMonth = oldday.Month == newday.Month;
        bool sameDay = oldday.Day == newday.Day;
        return sameYear && sameMonth && sameDay;
    }

}
