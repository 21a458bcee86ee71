using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks a guest to log in with WeChat. Login reloads the scene through NetSys.LoadGame, which
/// closes this window when done. Only tipsn 2 hands over a callback, so only then can the guest go on.
/// </summary>
public class YKDLWnd : BaseWnd
{
    private Action e;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("BtnWXDL").onClick.AddListener(OnClickWXDL);
        GetControl<Button>("Btn2YKDL").onClick.AddListener(OnClickYKDL);
    }

    public override void InitModel()
    {
    }

    public void Refresh(int tipsn, Action e)
    {
        this.e = e;
        // 1: share/invite, 2: diamonds/withdraw.
        GetControl<Text>("TxtTips").text = tipsn == 1 ? "登录微信后才能邀请好友领红包" : tipsn == 2 ? "游客的钻石无法提现，请登录微信" : "请先登录微信";
        GetControl<Button>("Btn2YKDL").gameObject.SetActive(e != null);
    }

    private void OnClickWXDL()
    {
        MonoSingleton<NetSys>.Instance.LoadGame();
    }

    private void OnClickYKDL()
    {
        Close();
        e?.Invoke();
    }
}
