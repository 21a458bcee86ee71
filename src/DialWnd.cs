/*
 * Lucky-wheel window. The roll button plays a video ad only while LuckyRoll is above zero, then
 * broadcasts Event_LuckyRoller with true. Rewards are counted elsewhere into fourBox and sinBox;
 * closing turns them into fighters at the current mecha level and resets both counts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class DialWnd : BaseWnd
{
    public int fourBox;
    public int sinBox;
    private GameObject closeBtn, nodeBtn;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(() =>
        {
            base.Close();
            CloseEvent();
        });
        GetControl<Button>("LuckyRollBtn").onClick.AddListener(() =>
        {
            // A click with no rolls left does nothing.
            if (SingLeton<MainData>.Instance.GameData.LuckyRoll > 0)
                PlayAvdeo(OnclickAD);
        });
        closeBtn = GetControl<Image>("LuckyRollClose").gameObject;
        nodeBtn = GetControl<Image>("LuckyRollBtnNode").gameObject;
        View();

    }

    public override void InitModel()
    {

    }

    public void  View()
    {
      
        // A negative LuckyRoll is shown as 0. The same clamped value decides which of closeBtn and
        // nodeBtn is visible.
        GetControl<Text>("TxtluckyNum").text = LanguageSys.GetLanguage(114) + "（" + Mathf.Max(0, SingLeton<MainData>.Instance.GameData.LuckyRoll) + "/3）";
        closeBtn.SetActive( Mathf.Max(0, SingLeton<MainData>.Instance.GameData.LuckyRoll) == 0);
        nodeBtn.SetActive( Mathf.Max(0, SingLeton<MainData>.Instance.GameData.LuckyRoll) != 0);
    }


    private void OnclickEvet()
    {
        EventCenter.Broadcast(EGameEvet.Event_LuckyRoller, false);
    }

    private void OnclickAD()
    {
        EventCenter.Broadcast(EGameEvet.Event_LuckyRoller, true);
    }

    private void CloseEvent()
    {
        uint level =(uint) DataSys.MacheLevel();
        // Each fourBox yields four fighters and each sinBox one: fourBox 2 and sinBox 3 give 11
        // fighters.
        for (int i = 0; i < fourBox; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                MonoSingleton<GameControl>.Instance.AddFighter(level);
            }
        }
        for (int i = 0; i < sinBox; i++)
        {
            MonoSingleton<GameControl>.Instance.AddFighter(level);
        }
        // The counts are zeroed so a later close does not grant them again.
        fourBox = 0;
        sinBox = 0;
    }
   
    public void PalyLight()
    {
        // The line fades out instantly, then alternates fading in and out every 0.1 s, ending
        // transparent after 0.6 s. SetUpdate(true) runs the sequence on unscaled time, so it still
        // plays when Time.timeScale is 0.
        Sequence s = DOTween.Sequence();
        s.Insert(0, GetControl<Image>("LightLine").DOFade(0, 0));
        s.Insert(0, GetControl<Image>("LightLine").DOFade(1, 0.1F));
        s.Insert(0.1F, GetControl<Image>("LightLine").DOFade(0, 0.1F));
        s.Insert(0.2F, GetControl<Image>("LightLine").DOFade(1, 0.1F));
        s.Insert(0.3F, GetControl<Image>("LightLine").DOFade(0, 0.1F));
        s.Insert(0.4F, GetControl<Image>("LightLine").DOFade(1, 0.1F));
        s.Insert(0.5F, GetControl<Image>("LightLine").DOFade(0, 0.1F));
        s.Play<Sequence>().SetUpdate<Sequence>(true);
    }
}
