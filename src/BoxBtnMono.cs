/*
 * Gift box button that wobbles its parent in a looping tween. On click it opens the window for its
 * BoxType and destroys its grandparent. Package's FourBoxNum and SingLetonBox count the live boxes
 * of each type: a box adds one in Awake and takes it back in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoxBtnMono : MonoBehaviour
{
    public BoxType type;
    Sequence sequence;

    private void Awake()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickEvent);
        PlayAni();
        MonoSingleton<Package>.Instance.FourBoxNum += type == BoxType.Four ? 1 : 0;
        MonoSingleton<Package>.Instance.SingLetonBox += type == BoxType.SingLenth ? 1 : 0;
    }

    void OnClickEvent()
    {
        switch (type)
        {
            case BoxType.SingLenth:
                SingLeton<WindowSys>.Instance.OpenWnd<FreeMechaWnd>();
                break;
            case BoxType.Four:
                SingLeton<WindowSys>.Instance.OpenWnd<BigGiftWnd>();
                break;
            default: break;
        }

        // The sequence is killed first because it runs on unscaled time and keeps rebuilding
        // itself.
        sequence.Kill(false);
        Destroy(gameObject.transform.parent.parent.gameObject);
    }

    void PlayAni()
    {
        sequence = DOTween.Sequence();
        sequence.Insert(0f, transform.parent.DOLocalRotate(new Vector3(0, 0, -7), 0.1f));
        sequence.Insert(0.1f, transform.parent.DOLocalRotate(new Vector3(0, 0, 7), 0.2f));
        sequence.Insert(0.3f, transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.1f));
        sequence.Insert(0.4f, transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.75f));
        // The callback builds a fresh sequence at the end, so the wobble never stops: -7°, +7°,
        // back to 0°, then a 0.75 s hold.
        sequence.AppendCallback(PlayAni);
        sequence.Play();
        sequence.SetUpdate(true);
    }

    private void OnDestroy()
    {
        MonoSingleton<Package>.Instance.FourBoxNum -= type == BoxType.Four ?1 : 0;
        MonoSingleton<Package>.Instance.SingLetonBox -= type == BoxType.SingLenth ? 1 : 0;
    }
}
