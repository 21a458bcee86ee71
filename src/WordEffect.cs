/*
 * Singleton banner animation. PlayEffect loads a word sprite chosen by effect type and language,
 * slides the word in from the left and holds it at center under a shine sweep. It then slides the
 * word out to the right while two particle trails cross the screen. A mask stays open for the
 * whole run and closes when the sequence completes, after every position is reset to -1200.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class WordEffect : MonoSingleton<WordEffect>
{
    public Transform word;
    public Transform Effect1, Effect2;
    readonly float TK1 = 0.3f,//移动到屏幕中间
        TK2 = 0.4f,//扫光开始点
        TK3 = 1f,
        TK4 = 1.2f,//移动到屏幕最右侧结束点
        TKmid = 0.7f;



    public void Play()
    {
        PlayEffect(E_WordEffectType.auto);
    }
    

    void Awake()
    {
        Effect1.GetComponent<ParticleSystem>().Stop();
        Effect2.GetComponent<ParticleSystem>().Stop();
    }


    /// <summary>
    /// 利用屏幕将子物体移动到屏幕正中间完事后回到原点
    /// </summary>
    public void PlayEffect(E_WordEffectType e_Word)
    {
        // Path example: a type value of 3 gives png/game-word-3 in the Chinese version and
        // png/game-word-3-en otherwise.
        word.GetComponent<Image>().sprite = Resources.Load<Sprite>($"png/game-word-{(int)e_Word}{(LanguageSys.isChineseVersion ? "" : "-en")}");
        Effect1.GetComponent<ParticleSystem>().Play();
        Effect2.GetComponent<ParticleSystem>().Play();
        word.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1200, 0);
        PlayWordEffect();
    }

    private void PlayWordEffect()
    {
        MonoSingleton<MaskPlayMono>.Instance.OpenMask();
        var mSequence = DOTween.Sequence();
        // Timeline: the word overshoots to x=150 by 0.3 s, settles at 0 by 0.4 s, shines from 0.4
        // to 1.1 s and exits to 1200 between 1.0 and 1.2 s; the trails take 0.9 s.
        mSequence.Insert(0, word.DOLocalMoveX(150, TK1));
        mSequence.Insert(0, Effect1.DOLocalMoveX(1200, TKmid + 0.2f));
        mSequence.Insert(0, Effect2.DOLocalMoveX(1200, TKmid + 0.2f));

        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_TxtEffect, false);

        mSequence.Insert(TK1, word.DOLocalMoveX(0, TK2 - TK1));
        mSequence.Insert(TK2, DOTween.To(()=>word.GetComponent<UIShiny>().effectFactor = 0, x=> word.GetComponent<UIShiny>().effectFactor = x, 1, TK3 + 0.1f - TK2));
        mSequence.Insert(TK3, word.DOLocalMoveX(1200, TK4 - TK3));
        mSequence.Play().OnComplete(() =>
        {
            Effect1.GetComponent<ParticleSystem>().Stop();
            Effect2.GetComponent<ParticleSystem>().Stop();
            word.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1200, 0);
            Effect1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1200, 0);
            Effect2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1200, 0);
            MonoSingleton<MaskPlayMono>.Instance.CloseMask();
            mSequence.Kill(false); 
        });
        // Unscaled updates let the banner play even when the time scale is zero.
        mSequence.SetUpdate(true);
    }
}
