/*
 * Shows the career summary: buffs for the current level, total fire power, experience progress,
 * the top mecha and the rank. Initial also attaches a light effect to the top mecha icon. The
 * rank-up button is shown only when experience reaches the threshold, and it closes this window
 * and opens UpRankWnd.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShengYaWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);

        GetControl<Button>("UpRankBtn").onClick.AddListener(() => 
        {
            Close();
            SingLeton<WindowSys>.Instance.OpenWnd<UpRankWnd>();
        });

        var effect = MonoSingleton<Package>.Instance.PlayEffect(GetControl<Image>("Maxmecha").transform, "particle_light1").transform;
        effect.SetParent(GetControl<Image>("Maxmecha").transform, false);
        effect.localPosition = Vector3.zero;
    }

    public override void InitModel()
    {
        View();
    }

    void View()
    {
        DataSys.GetAllBuffer(SingLeton<MainData>.Instance.GameData.Level, out float damagebuffer, out float discountbuffer, out float speedbuffer);
        GetControl<Text>("SaleTxt").text = "-" + discountbuffer + "%";
        GetControl<Text>("FireTxt").text = damagebuffer + "%";
        GetControl<Text>("FireSpeed").text = speedbuffer + "%";
        var fireAll = DataSys.AllFire();
        GetControl<Text>("FireAllTxt").text = LanguageSys.GetLanguage(159) + fireAll.GetStr();
        // Computed as a percentage and then scaled: Exp 450 of 1000 gives 45, then 0.45. With
        // integer types, the percentage is truncated before scaling.
        float expRate = (float)(SingLeton<MainData>.Instance.GameData.Exp * 100 / DataSys.ExpToUpLevel()) / 100f;
        GetControl<Image>("ShengyaSlider").fillAmount = expRate;
        // Uses the same png/mecha-MaxLevel sprite that NewWnd's merge animation ends on.
        GetControl<Image>("Maxmecha").sprite = Resources.Load<Sprite>("png/mecha-" + SingLeton<MainData>.Instance.GameData.MaxLevel);
        DataSys.GetRankSprite(GetControl<Text>("rankTxt"), GetControl<Image>("careericon"), GetControl<Text>("TxtCareer"), false);

        GetControl<Button>("UpRankBtn").gameObject.SetActive(expRate >= 1);
    }
}
