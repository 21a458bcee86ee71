/*
 * Start screen. Every login path goes through NetSys.NetworkPing, and the agreement toggle gates
 * both the BtnWXDL and TxtBtn2YKDL paths. On open, NetSys.NetStatus receives two callbacks: one
 * resumes with a stored usercode, the other takes the TxtBtn2YKDL path. The toggle state is kept
 * in ison and saved under the isread key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameCreatWnd : BaseWnd
{
    private bool ison;
    public override void Initial()
    {
        GetControl<Button>("BtnWXDL").onClick.AddListener(OnClickWXDL4Net);
        GetControl<Button>("TxtBtn2YKDL").onClick.AddListener(()=>NetworkPing(OnClickYKDL));
        GetControl<Button>("BtnYHXY").onClick.AddListener(SeeYHXY);
        GetControl<Button>("BtnYSZC").onClick.AddListener(SeeYSZC);
        GetControl<Toggle>("Toggle").onValueChanged.AddListener(SetToggle);
        // Setting isOn raises onValueChanged only when the value changes, so InitModel applies the
        // current value again to keep ison in step.
        GetControl<Toggle>("Toggle").isOn = true;
    }

    public override void InitModel()
    {
        SetToggle(GetControl<Toggle>("Toggle").isOn);

        MonoSingleton<NetSys>.Instance.NetStatus(() => { NetworkPing(StartGame); }, () => { NetworkPing(OnClickYKDL); });
    }

    private void OnClickWXDL4Net()
    {
        NetworkPing(OnClickWXDL);
    }

    private void StartGame()
    {
       
        // Without a stored usercode the window stays open.
        if(PlayerPrefs.HasKey("usercode"))
        {
            MonoSingleton<NetSys>.Instance.code = PlayerPrefs.GetString("usercode");
            MonoSingleton<NetSys>.Instance.GetData2Load();
            Close();
        }
    }

    private void OnClickWXDL()
    {
        // The Available check runs before the agreement check, so its tip appears even when the
        // toggle is off.
        if(!DKWeChatUtils.Available())
        {
            SingLeton<WindowSys>.Instance.OpenTips("微信无法启动");
            return;
        }
        if (ison)
        {
            MonoSingleton<NetSys>.Instance.LoadStartGame();
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenTips(TipsType.NotAgreement);
        }
    }

    private void OnClickYKDL()
    {
        if (ison)
        {
            Close();
            // MainWnd opens before OffLineWnd, and NetSys.Init runs only after both are open.
            SingLeton<WindowSys>.Instance.OpenWnd<MainWnd>();
            SingLeton<WindowSys>.Instance.OpenWnd<OffLineWnd>();
            MonoSingleton<NetSys>.Instance.Init();
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenTips(TipsType.NotAgreement);
        }
    }

    private void SeeYHXY()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<PlaneTxtWnd>();
        // GetWnd follows OpenWnd so the window exists when SetView chooses which text to show.
        SingLeton<WindowSys>.Instance.GetWnd<PlaneTxtWnd>().SetView(true);
    }

    private void SeeYSZC()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<PlaneTxtWnd>();
        SingLeton<WindowSys>.Instance.GetWnd<PlaneTxtWnd>().SetView(false);
    }

    private void SetToggle(bool ison)
    {
        // The parameter hides the field, so this.ison is needed to set it.
        this.ison = ison;
        PlayerPrefs.SetInt("isread", ison ? 1 : 0);
    }

    private void NetworkPing(Action e)
    {
        MonoSingleton<NetSys>.Instance.NetworkPing(e);
    }
}
