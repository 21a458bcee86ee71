/*
 * Shown when the player lacks coins. Opening it plays a sound and shows the offline coin amount.
 * Watching an ad through PlayAvdeo adds that amount to gold, uses one of the day's ads, and closes
 * the window.
 */
using UnityEngine;
using System.Numerics;

public class NeedCoinWnd : BaseWnd
{
    BigInteger _coin;
    int _AdNum;

    public override void Initial()
    {    
        GetControl<UnityEngine.UI.Button>("Btn2OffLineGetCoin").onClick.AddListener(OnClickEvent);

        GetControl<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(Close);
    }
    public override void InitModel()
    {
        SingLeton< MusicMgr>.Instance.PlaySound(MusicStr.Sound_CoinNeed, false);
        SetRefresh();
        View();
    }
    public void OnClickEvent()
    {
        PlayAvdeo(PlayAD);
    }
    void PlayAD()
    {
        // The reward is computed again here, so it matches the label only if DataSys.OfflineCoin
        // returns the same amount.
        SingLeton<MainData>.Instance.GameData.Glod += DataSys.OfflineCoin();
        SingLeton<MainData>.Instance.GameData.DayADNum -= 1;
        
        Close();
    }
    public void SetRefresh()
    {
        // Caches the values when the window opens. View reads DataSys directly rather than these
        // fields.
        _coin = DataSys.AllFire();
        _AdNum = SingLeton<MainData>.Instance.GameData.DayADNum;


    }
    void View()
    {
        GetControl<UnityEngine.UI.Text>("TxtCoin").text = BigIntegers.GetStr(DataSys.OfflineCoin());
    }
    protected override void SetWindow()
    {
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.Window);
    }
    public override void SetView()
    {
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.View);
    }
}
