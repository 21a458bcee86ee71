/*
 * Shows a mecha level-up reward. InitModel raises GameData.MaxLevel, SetLevel fills the stats and
 * reward amounts for the new level, and AniPlay runs a merge animation that ends by swapping the
 * icon to the new level's sprite and then attaching a light effect. SetLevel stores the rewards in
 * _dmd and _coin for the claim handlers, so it must run before any claim button is used. Claiming
 * goes through OnClickEvet or OnClickEvetAD, and both close the window; Close also removes the
 * light effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class NewWnd : BaseWnd
{
    Transform _effect;
    System.Numerics.BigInteger _dmd;
    System.Numerics.BigInteger _coin;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);

        // Levels 1 to 3 claim straight away; higher levels play a video first and pay through
        // OnClickEvetAD.
        GetControl<Button>("Button").onClick.AddListener(() =>
        {
            if (SingLeton<MainData>.Instance.GameData.MaxLevel <= 3)
                OnClickEvet();
            else
                PlayAvdeo(OnClickEvetAD);

        });
        GetControl<Button>("lgTxt113").onClick.AddListener(OnClickEvet);
    }

    public override void InitModel()
    {
        // Incremented before SetLevel so every read of MaxLevel below sees the new level.
        SingLeton<MainData>.Instance.GameData.MaxLevel++;
        SetLevel();
        MonoSingleton<UseTask>.Instance.EventAchievementMechaLevel();
        AniPlay(GetControl<Image>("mechaIcon").transform);
    }

    public void SetLevel()
    {
        var level = SingLeton<MainData>.Instance.GameData.MaxLevel;
        var mechreData = DataSys.GetRobot(level);
        // Shows the previous level's mecha first; AniPlay swaps in png/mecha-MaxLevel when the
        // merge finishes.
        GetControl<Image>("mechaIcon").sprite = Resources.Load<Sprite>("png/mecha-" + (level - 1));
        GetControl<Slider>("SliderSpeed").value = mechreData.fireSpeed / DataSys.GetMaxRobot().fireSpeed;
        // The cast keeps the division in floats, so level 12 gives 0.2 rather than 0, and level 60
        // fills the slider.
        GetControl<Slider>("Slidefire").value = (float)level / 60;
        DataSys.GetRobotAward(level, out var dmd, out var coin);
        _dmd = dmd; _coin = coin;
        GetControl<Text>("DmdTxt").text = dmd.GetStr();
        GetControl<Text>("CoinTxt").text = coin.GetStr();

        // For levels up to 3, the coin background and the no-ad text button are made fully
        // transparent, and the label changes text and moves from x 44 to 0.
        GetControl<Image>("CoinBG").color = level <= 3 ? new Color(1, 1, 1, 0) : new Color(1, 1, 1, 1);
        GetControl<Text>("lgTxt123").text = level <= 3 ? LanguageSys.GetLanguage(69) : LanguageSys.GetLanguage(123);
        GetControl<Text>("lgTxt123").GetComponent<RectTransform>().anchoredPosition = level <= 3 ? new Vector3(0, 0) : new Vector3(44, 0);
        GetControl<Text>("lgTxt113").color = level <= 3 ? new Color(1, 1, 1, 0) : new Color(0.4f, 0.63f, 0.92f, 1);
    }
    void AniPlay(Transform trans1)
    {
        var clone = UnityEngine.Object.Instantiate(trans1.gameObject);
        clone.transform.SetParent(trans1.parent, false);
        clone.transform.position = trans1.transform.position;

        Sequence s = DOTween.Sequence();
        // Durations of 0 snap the original to x 250 and the clone to x -250 at the start; both
        // then slide to 0 over 0.2 s.
        s.Insert(0, trans1.DOLocalMoveX(250f, 0));
        s.Insert(0, clone.transform.DOLocalMoveX(-250f, 0));

        s.Insert(0, trans1.DOLocalMoveX(0, 0.2f));
        // When the clone arrives it is destroyed, and the merge sound, two particles and the new
        // sprite play.
        s.Insert(0, clone.transform.DOLocalMoveX(0, 0.2f).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(clone.gameObject);
            SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Blend, false);
            MonoSingleton<Package>.Instance.PlayEffect(trans1, "particle_mergeWnd1");
            MonoSingleton<Package>.Instance.PlayEffect(trans1, "particle_mergeWnd2");
            GetControl<Image>("mechaIcon").sprite = Resources.Load<Sprite>("png/mecha-" + SingLeton<MainData>.Instance.GameData.MaxLevel);
        }));

        s.Insert(0.2f, trans1.DOScale(1.25f, 0.1f));
        s.Insert(0.3f, trans1.DOScale(1, 0.1f).OnComplete(() =>
         {
             Timer.DelayCallBack(0.7f, PlayLight);
         }));

        // SetUpdate(true) runs the sequence on unscaled time, so it still plays while
        // Time.timeScale is 0.
        s.Play();s.SetUpdate(true);
    }
    /// <summary>
    /// 创建光效
    /// </summary>
    private void PlayLight(params object[] objs)
    {
        // The effect is reparented under the icon with a 0.003 scale and centred, and kept in
        // _effect so Close can destroy it.
        _effect = MonoSingleton<Package>.Instance.PlayEffect(GetControl<Image>("mechaIcon").transform, "particle_light1").transform;
        _effect.SetParent(GetControl<Image>("mechaIcon").transform, false);
        _effect.GetComponent<SeventyOneSquared.PDUnity>().scale = 0.003f;
        _effect.localPosition = Vector3.zero;
    }

    public void OnClickEvetAD()
    {
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, _dmd * 2, false);
        SingLeton<MainData>.Instance.GameData.Glod += _coin * 2;
        Close();
    }
    public void OnClickEvet()
    {
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, _dmd * 2, false);
        SingLeton<MainData>.Instance.GameData.Glod += _coin;
        Close();
    }
    public override void Close()
    {
        base.Close();
        try
        {
            // If Close runs before PlayLight has set _effect, reading _effect.gameObject throws;
            // the catch only logs it, and the window is already closed because base.Close ran
            // first.
            if (_effect.gameObject != null) UnityEngine.Object.Destroy(_effect.gameObject);
        }
        catch (Exception e)
        {
            Debug.Log("错误：" + e.Message);
        }

    }

}
