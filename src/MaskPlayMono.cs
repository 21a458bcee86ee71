/*
 * Shows a mask by moving it to the anchor origin, and hides it by parking it at 9999,9999.
 */
using DG.Tweening;
using UnityEngine;

public class MaskPlayMono : MonoSingleton<MaskPlayMono>
{
    Vector2 OutVec = new Vector2(9999, 9999);

    void Start()
    {
        this.transform.GetComponent<RectTransform>().anchoredPosition = OutVec;
    }

    public void OpenMask()
    {
        this.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        // Zero-duration fade to 0.9 alpha; SetUpdate(true) ignores timeScale, so it still applies
        // while the game is paused.
        this.transform.GetComponent<UnityEngine.UI.Image>().DOFade(0.9f, 0).SetUpdate(true);
    }

    public void CloseMask()
    {
        this.transform.GetComponent<RectTransform>().anchoredPosition = OutVec;
    }

}
