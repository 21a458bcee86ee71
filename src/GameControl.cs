/*
 * Scene-wide controller that starts the repeating box and UFO timers and spawns fighters into the
 * package. It also decides whether an action runs immediately or first goes through the login
 * window, and shows a network-loading panel that closes on a timer. InitGift must be called for
 * any box or UFO to appear.
 */
using SelleRioSDK;
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using WeChatWASM;
using static Timer;
using static UnityEngine.GraphicsBuffer;

public class GameControl : MonoSingleton<GameControl>
{
    /// <summary>
    /// Counts box ticks. When it equals 4, a big box is given instead of counting on.
    /// </summary>
    public int MinBoxNum;
    public int BigBoxNum;
    public int RandomInt;
    public int MinBoxGiftTime = 50;
    public int UFOSpeed = 0 * 3600+72;
    public void InitGift()
    {
        // Integer division makes the box interval 50/3 = 16 timer units.
        Timer.CallBackOfIntervalTimer(MinBoxGiftTime/3, new TimerCallBack(GetBox));
        Timer.CallBackOfIntervalTimer(UFOSpeed, new TimerCallBack(GetUFO));
    }
    void GetBox(object[] objs)
    {
        // Nothing is added while the package has no free slot, and the tick is not counted either.
        if (!MonoSingleton<Package>.Instance.IsHavnullTrans4Package()) return;
        if (MinBoxNum == 4 && MonoSingleton<Package>.Instance.FourBoxNum < 1)
        {
            MonoSingleton<Package>.Instance.AddBox(true);
            // Reset to 0 here; the increment below makes the count 1.
            MinBoxNum = 0;
        }
        if (MonoSingleton<Package>.Instance.SingLetonBox < 2)
            MonoSingleton<Package>.Instance.AddBox();
        MinBoxNum += 1;
    }
    void GetUFO(object[] objs)
    {
        MonoSingleton<Package>.Instance.InitUFO();
    }
    public void AddFighter(uint level)
    {
        GameObject temfighter = Instantiate(Resources.Load<GameObject>("Prefabs/Obj/Fighter"));
        temfighter.GetComponent<Attack>().Level = level;
        MonoSingleton<Package>.Instance.AddFighter(temfighter.transform);
        MonoSingleton<Package>.Instance.SavePackageData();
        if (level > SingLeton<MainData>.Instance.GameData.MaxLevel)
            SingLeton<WindowSys>.Instance.OpenWnd<NewWnd>();
    }
    /// <summary>
    /// Unlike the single-argument overload, this one places the fighter at a given index and
    /// neither saves the package nor opens the new-level window.
    /// </summary>
    public void AddFighter(uint level,int index)
    {
        GameObject temfighter = Instantiate(Resources.Load<GameObject>("Prefabs/Obj/Fighter"));
        temfighter.GetComponent<Attack>().Level = level;
        MonoSingleton<Package>.Instance.AddFighter(temfighter.transform, index);
    }
    public void StateOpenWnd(Action e, int tipsn)
    {
        // The callback is passed to the login window only when tipsn is 2; for other values it is
        // dropped.
        void OpenLoginWnd() { SingLeton<WindowSys>.Instance.OpenWnd<YKDLWnd>(); SingLeton<WindowSys>.Instance.GetWnd<YKDLWnd>().Refresh(tipsn, tipsn == 2 ? e : null); }
        if (MonoSingleton<NetSys>.Instance.userInfo == null && LanguageSys.isChineseVersion && MonoSingleton<NetSys>.Instance.isBeVersion && DKWeChatUtils.Available())
            OpenLoginWnd();
        else
            e();
    }
    GameObject NetLoding;
    public void OpenNetLoading()
    {
        // Each call schedules a close after 3 units, while the panel is created only once. The
        // null check in CloseNetLoading makes extra closes harmless.
        Timer.DelayCallBack(3, true, new TimerCallBack(CloseNetLoading));
        if (NetLoding == null)
        {
            NetLoding = Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/NetLoadPanel"));
            NetLoding.transform.SetParent(GameObject.Find("Canvas").transform, false);
        }
    }
    public void CloseNetLoading(object[] objs)
    {
        if (NetLoding != null)
        {
            Destroy(NetLoding);
            NetLoding = null;
        }
    }
}
