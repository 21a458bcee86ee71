/*
 * Shows a shop window with two pages, one per toggle, each page a child object that SetOpenView
 * switches on or off. Initial wires the controls and finds both page transforms, so it must run
 * before InitModel, which opens the first page and sets the toggles to match. Closing destroys the
 * window instead of hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(() => { Close(); SetOpenView(1, false); });
        GetControl<Toggle>("TglAmate").onValueChanged.AddListener((bool ison) => { SetOpenView(1, ison); });
        GetControl<Toggle>("TglPrivilege").onValueChanged.AddListener((bool ison) => { SetOpenView(2, ison); });
        PrivilegeViewTrans = SelfTransform.Find("MainPanel/Image/PrivilegeView");
        AmateViewTrans = SelfTransform.Find("MainPanel/Image/AmateView");
    }
    public override void InitModel()
    {
        SetOpenView(1, true);
        SetOpenView(2, false);
        GetControl<Toggle>("TglAmate").isOn = true;
        GetControl<Toggle>("TglPrivilege").isOn = false;
    }
    public Transform PrivilegeViewTrans;
    public Transform AmateViewTrans;
    /// <summary>
    /// Index 1 drives the Amate page and index 2 the Privilege page; any other index changes
    /// nothing.
    /// </summary>
    void SetOpenView(int index, bool ison)
    {
        if (index == 1)
            AmateViewTrans.gameObject.SetActive(ison);
        if (index == 2)
            PrivilegeViewTrans.gameObject.SetActive(ison);
    }
    public override void Close()
    {
        // Unregisters the window by its type name before the object is destroyed below.
        SingLeton<WindowSys>.Instance._allWnds.Remove(typeof(ShopWnd).Name);
        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Close, false, 1f);
        SingLeton<WindowSys>.Instance.dic_WindowIsShow[this] = false;
        SetWindow();
        GameObject.Destroy(SelfTransform.gameObject);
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
