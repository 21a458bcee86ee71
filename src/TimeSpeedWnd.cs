/*
 * Shows the remaining time of a speed boost kept in time slot 1 of TimeSys; after an ad, each
 * press extends it by five minutes, capped at fifty minutes from now. ShowTime is registered as an
 * update listener in Initial, so the countdown text and bar refresh every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeSpeedWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Text>("TimeTxt").text = "00:00:00";
        GetControl<Button>("CloseBtn").onClick.AddListener(() => { Close(); });
        GetControl<Button>("SpeedShootBtn").onClick.AddListener(() => { PlayAvdeo(AddSpeedTime); });
        SingLeton<GlobalMonoMgr>.Instance.AddUpdateListener(ShowTime);
    }

    public override void InitModel()
    {

    }
    void AddSpeedTime()
    {

        DateTime t = TimeSys.GetTime(1);
        // Example: 47 minutes left plus 5 gives 52, which is capped to now plus 50; 10 minutes
        // left becomes 15.
        if ((t.AddMinutes(5) - DateTime.Now).TotalMinutes >= 50)
        {
            TimeSys.ChangeTime(1, DateTime.Now.AddMinutes(50).ToString());
        }
        else
        {
            t = TimeSys.GetTime(1);
            t = t.AddMinutes(5);
            TimeSys.ChangeTime(1, t.ToString());
        }
        MonoSingleton<WordEffect>.Instance.PlayEffect(E_WordEffectType.speedx2);

        MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_DoubleSpeedTast);
    }
    string timestr;
    TimeSpan span;
    void ShowTime()
    {
        try
        {
            span = TimeSys.GetTime(1) - DateTime.Now;
            timestr = span.ToString(@"hh\:mm\:ss");
            if (timestr == "00:00:01")
            {
                timestr = "00:00:00";
            }
            GetControl<Text>("TimeTxt").text = timestr;
            // Minutes is only the minute part of the span, so 25 minutes left fills half the bar.
            GetControl<Image>("SliderSpeed").fillAmount = span.Minutes / 50f;
        }
        catch (Exception ers)
        {
            Debug.Log(ers.Message);
        }
    }
}
