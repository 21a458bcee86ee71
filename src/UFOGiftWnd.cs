/*
 * Offers a gift after an ad; on completion it plays the inx2 effect, sets time slot 3 to 2.5
 * minutes from now, and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UFOGiftWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Button").onClick.AddListener(() => { PlayAvdeo(OnClickEvent); });//播放广告开回调

    }

    public override void InitModel()
    {

    }
    void OnClickEvent()
    {
        MonoSingleton<WordEffect>.Instance.PlayEffect(E_WordEffectType.inx2);
        TimeSys.ChangeTime(3, System.DateTime.Now.AddMinutes(2.5).ToString());
        this.Close();
    }
}
