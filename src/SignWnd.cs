/*
 * Shows the daily sign-in window, where the double-sign button first goes through PlayAvdeo and
 * the plain button signs directly; both pass the choice to the SignView component on the window's
 * object. Refresh picks which button area is visible from the Sign red-dot state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("DoubleSignBtn").onClick.AddListener(() => { PlayAvdeo(OnclickDouble); });
        GetControl<Button>("lgTxt113").onClick.AddListener(Onclick);
        CloseState = SelfTransform.Find("MainPanel/Image/OnClickArea/DoubleSignBtn");
        OpenState = SelfTransform.Find("MainPanel/Image/OnClickArea/CloseArea");
    }

    public override void InitModel()
    {
        //签到
        Refresh();
    }
    void Onclick()
    {
        SignView SignView = SingLeton<WindowSys>.Instance.GetWnd<SignWnd>().SelfTransform.GetComponent<SignView>();
        SignView.OnSignClick(false);
    }
    void OnclickDouble()
    {
        SignView SignView = SingLeton<WindowSys>.Instance.GetWnd<SignWnd>().SelfTransform.GetComponent<SignView>();
        SignView.OnSignClick(true);
    }
    Transform CloseState;
    Transform OpenState;
    public void Refresh()
    {
        // When the red dot is set the double-sign button shows and the close area hides; otherwise
        // the reverse.
        bool ison = SingLeton<Sign>.Instance.RedDot();
        CloseState.gameObject.SetActive(ison);
        OpenState.gameObject.SetActive(!ison);
        DataSys.GetTimeStr(Sign.SignDataPrefs);
    }
    public override void Close()
    {
        base.Close();
    }
}
