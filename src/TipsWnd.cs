/*
 * A short-lived message popup: SetTips fills the text, InitModel schedules DestoryTips after 0.3
 * seconds, and Close hides the popup rather than destroying it. Hiding moves it far off screen,
 * marks it not shown in WindowSys and reparents it under the Window root, so the same object can
 * be shown again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框功能
/// </summary>
public class TipsWnd : BaseWnd
{
    private string _viewStr;
    public override void Initial()
    {
    }
    public override void InitModel()
    {
        Timer.DelayCallBack(0.3f, true, DestoryTips);
    }

    /// <summary>
    /// 设置提示框显示的内容
    /// </summary>
    /// <param name="tips"></param>
    public void SetTips(TipsType tips)
    {
        //通过枚举传参  更换提示框显示内容
        switch (tips)
        {
            case TipsType.ChallengeSuccee:
                _viewStr = LanguageSys.GetLanguage(169);
                break;
            case TipsType.ChallengeFailure:
                _viewStr = LanguageSys.GetLanguage(170);
                break;
            case TipsType.NotAgreement:
                _viewStr = LanguageSys.GetLanguage(171);
                break;
            case TipsType.MoneyDeficit:
                _viewStr = LanguageSys.GetLanguage(172);
                break;
            case TipsType.InvitationRedNoB:
                _viewStr = "满100元即可提现，仅差9.12元";
                break;
            case TipsType.RedSHZ:
                _viewStr = "提现审核中！";
                break;
        }

        // A TipsType not listed in the switch leaves _viewStr unchanged, so the text from the
        // previous call is shown again.
        GetControl<Text>("TipsTxt").text = _viewStr;
    }
    public void SetTips(string tips)
    {

        GetControl<Text>("TipsTxt").text = tips;
    }
    /// <summary>
    /// 隐藏自身
    /// </summary>
    /// <param name="objs"></param>
    private void DestoryTips(object[] objs)
    {
        Close();
    }

    public override void Close()
    {
        // 9999, 9999 places the popup well outside the screen instead of deactivating it.
        SelfTransform.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(9999, 9999);//提示框GO已有，只用收起；
        SingLeton<WindowSys>.Instance.dic_WindowIsShow[this] = false;
        SetWindow();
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
