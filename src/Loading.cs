/*
 * Shows a localized loading label and has the DotTxt child type out three dots every 0.5 s in an
 * endless loop on unscaled time, so the dots keep animating when the time scale is zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = LanguageSys.CheckAndSetUserLanguageBool() ? "加载中" : "Loading";

        PlayAni();
    }

    private void PlayAni()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(transform.Find("DotTxt").GetComponent<Text>().DOText("...", 0.5f, true, ScrambleMode.None, "加载中"));
        sequence.SetLoops(-1);
        sequence.Play();
        sequence.SetUpdate(true);
    }
}
