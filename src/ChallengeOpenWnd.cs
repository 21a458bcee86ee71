/*
 * Shows challenge progress and lets the player close the window or go on to ChallengeOpenWnd2; the
 * view is refreshed on every open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeOpenWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(base.Close);
        GetControl<Button>("ChanllengeBtn").onClick.AddListener(() =>
        {
            base.Close();
            SingLeton<WindowSys>.Instance.OpenWnd<ChallengeOpenWnd2>();
        });

    }
    public override void InitModel()
    {
        View();
    }

    private void View()
    {
        DataSys.ChallengeProgress(out int now, out int next);
        GetControl<Text>("PCTTxt1").text = now + "%";
        GetControl<Text>("PCTTxt2").text = next + "%";
        GetControl<Image>("ImgSlider").fillAmount = 0.5F;
        // The fill is the position within a block of ten: progress 13 gives (12 % 10) / 10 = 0.2,
        // and progress 11 gives 0.
        GetControl<Image>("ImgSlider").fillAmount = ((SingLeton<MainData>.Instance.GameData.ChallengeProgress - 1) % 10) / 10F;

    }
}
