using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShareWnd : BaseWnd
{
    Vector2 v2;

    private DKWeChatListener.WeChatSharedHandler shareevet;
    public override void Initial()
    {
        GetControl<Button>("WXBtn").onClick.AddListener(() => ShareType(true, 1, 1));
        GetControl<Button>("PYQBtn").onClick.AddListener(() => ShareType(false, 1, 1));
        GetControl<Button>("MaskBG").onClick.AddListener(Close);
    }
    public override void InitModel()
    {
        GetControl<Image>("BG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -450);
        GetControl<Image>("BG").transform.GetComponent<RectTransform>().DOLocalMoveY(-1169f, 0.3f).SetUpdate(true);
    }

    /// <summary>
    /// The task and achievement are counted in SucceeShare when the share-success event arrives.
    /// </summary>
    void ShareType(bool tofriend, float posx, float posy)
    {
        // Removed before it is added, so repeated clicks before a success keep one subscription.
        DKWeChatListener.WeChatSharedEvent -= shareevet;
        shareevet = SucceeShare;
        DKWeChatListener.WeChatSharedEvent += shareevet;
        DKWeChatUtils.Share(posx, posy, MonoSingleton<NetSys>.Instance.sspath, tofriend);
    }
    void SucceeShare()
    {
        MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_ShareTast);
        MonoSingleton<UseTask>.Instance.EventAchievement(AchievementType.E_friend);
        DKWeChatListener.WeChatSharedEvent -= shareevet;
    }

    public override void Close()
    {
        // A share that never succeeded is not counted after the window closes.
        DKWeChatListener.WeChatSharedEvent -= shareevet;
        // base.Close runs only after the 0.3s slide out, on unscaled time.
        GetControl<Image>("BG").transform.GetComponent<RectTransform>().DOLocalMoveY(-1619f, 0.3f).SetUpdate(true).OnComplete(() => base.Close());
    }

}
