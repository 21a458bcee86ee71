using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Auto-merge boost (TimeSys slot 2, read by Package.Fuse), made like TimeSpeedWnd is for slot 1:
/// each ad adds 5 minutes, at most 50 minutes ahead.
/// </summary>
public class AutomaticWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("AutoBtn2").onClick.AddListener(() => { PlayAvdeo(AddAutoTime); });
    }

    public override void InitModel()
    {
        // The countdown only ticks while the window is open; Update runs even at timeScale 0.
        SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(ShowTime);
        SingLeton<GlobalMonoMgr>.Instance.AddUpdateListener(ShowTime);
        ShowTime();
    }

    void AddAutoTime()
    {
        // A lapsed boost restarts from now instead of being extended in the past.
        DateTime now = DateTime.Now;
        DateTime t = TimeSys.GetTime(2);
        t = (t > now ? t : now).AddMinutes(5);
        if ((t - now).TotalMinutes > 50)
            t = now.AddMinutes(50);
        TimeSys.ChangeTime(2, t.ToString());
        MonoSingleton<WordEffect>.Instance.Play();
        MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_CompositeTast);
        ShowTime();
    }

    void ShowTime()
    {
        TimeSpan span = TimeSys.GetTime(2) - DateTime.Now;
        if (span < TimeSpan.Zero)
            span = TimeSpan.Zero;
        GetControl<Text>("TimeTxt").text = span.ToString(@"hh\:mm\:ss");
        GetControl<Image>("SliderAuto").fillAmount = (float)span.TotalMinutes / 50f;
    }

    public override void Close()
    {
        base.Close();
        SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(ShowTime);
    }
}
