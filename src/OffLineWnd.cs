/*
 * Offers offline coin income: Initial computes the amount through ShowView, and a claim pays it
 * once, at x1 directly or at x2 after a video ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class OffLineWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        // The amount shown is the amount paid: the autosave restamps slot 0 while the window is open.
        GetControl<Text>("TxtCoin").text = (coin = ShowView()).GetStr();

        GetControl<Button>("Btn2OffLineGetCoin").onClick.AddListener(() => PlayAvdeo(PlayAD));

        GetControl<Button>("lgTxt113").onClick.AddListener(() => GetCoin(1));
        GetControl<Button>("lgTxt113").gameObject.SetActive(false);
        // The no-ad claim button appears only after 0.5 s.
        Timer.DelayCallBack(0.5f, true, (objs) => GetControl<Button>("lgTxt113").gameObject.SetActive(true));
    }

    public override void InitModel()
    {
    }
    private void PlayAD()
    {
        GetCoin(2);
    }
    private void GetCoin(int multiple)
    {
        // The window closes before the payout animation starts; Effect then clears coin so it is
        // paid once.
        Close();
        Effect(multiple);
    }
    System.Numerics.BigInteger coin;
    void Effect(int multiple)
    {
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Coin, SelfTransform, coin * multiple, true);
        coin = 0;
    }
    System.Numerics.BigInteger ShowView()
    {
        var time = DateTime.Now - TimeSys.GetTime();
        int minue = 1;
        // Absences under 10 minutes, or zero total fire power, close the window and pay nothing.
        if (time.TotalMinutes < 10 || DataSys.AllFire() == 0) { Close(); return 0; }
        // Minutes are capped at 48 hours: 3.5 hours gives 210, while 60 hours gives 2880.
        if (time.TotalHours <= 48) minue = (int)time.TotalMinutes;
        else minue = 1440 * 2;
        var coin = DataSys.OffLineIncome(minue);
        if (coin == 0) { Close(); return 0; }
        return coin;
    }
}
