/*
 * Shows a window whose only wired control, CloseBtn, closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetMoney2Wnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
    }

    public override void InitModel()
    {
    }

    private void SetMoney(float n)
    {
    }
}
