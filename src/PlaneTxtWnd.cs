/*
 * Shows the user agreement or the privacy policy: SetView picks the title and asks NetSys to fill
 * the Txt label with the matching text.
 */
using UnityEngine;
public class PlaneTxtWnd : BaseWnd
{

    string strTop;
    string StrPlane;

    public override void Initial()
    {
        GetControl<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(Close);
    }
    public override void InitModel()
    {

    }

    public void SetView(bool ison)
    {
        // true selects the user agreement and false the privacy policy; the title is written after
        // the text request is started.
        if (ison)
        {
            strTop = "用户协议";
            MonoSingleton<NetSys>.Instance.GetTxtYHXY(GetControl<UnityEngine.UI.Text>("Txt"));
        }
        else
        {
            strTop = "隐私政策";
            MonoSingleton<NetSys>.Instance.GetTxtPrivacypolicy(GetControl<UnityEngine.UI.Text>("Txt"));
        }
        ShowView();
    }

    void ShowView()
    {
        GetControl<UnityEngine.UI.Text>("TxtTopBG").text = strTop;
    }

}
