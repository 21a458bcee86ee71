/*
 * Offers a free mecha at the current DataSys.MacheLevel. Closing grants it directly, while the ad
 * button grants it after a video and a diamond collect animation. A native ad is requested on
 * open; when it arrives it is shown and the panel moves up. Closing removes both the pending
 * callback and the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeMechaWnd : BaseWnd
{
    private uint level;

    private DKListener.NativeReceivedHandler handler;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(GetMache);
        GetControl<Button>("Button").onClick.AddListener(() =>
        {
            PlayAvdeo(GetDmd);
        });

    }

    public override void InitModel()
    {
        level =(uint) DataSys.MacheLevel();
        handler = new DKListener.NativeReceivedHandler(ShowReceiveAD);
        // The handler removes itself after the first callback or when the window closes, so it is
        // re-added each time the window opens.
        DKListener.NativeReceivedEvent += handler;
        DKNativeAds.Load(0);
        ViewUpdata();
    }

    private void ShowReceiveAD()
    {
        bool isready = DKNativeAds.IsReady();
        if (isready)
            DKNativeAds.Show(0.5F, 0.72F);
        // With a native ad shown, the panel moves to y = 440; otherwise it stays at the origin.
        GetControl<Image>("FreeBG").transform.GetComponent<RectTransform>().anchoredPosition =isready? new Vector2(0, 440):Vector2.zero;
        DKListener.NativeReceivedEvent -= handler;
    }

    private void ViewUpdata()
    {
        // The cash estimate is coins times coincashratio, floored at 0 and shown with two
        // decimals: 1000 coins at ratio 0.0001 shows 0.10. It shows 0 when userInfo is null.
        GetControl<Text>("lgTxt147").text = LanguageSys.GetLanguage(147) + BigIntegers.GetStr(new System.Numerics.BigInteger(SingLeton<MainData>.Instance.PlayerDataDmdCoin)) + "<color=#F5E945>≈" +
            (MonoSingleton<NetSys>.Instance.userInfo == null ? "0" : Mathf.Max(0, SingLeton<MainData>.Instance.PlayerDataDmdCoin * float.Parse(MonoSingleton<NetSys>.Instance.userInfo.coincashratio, System.Globalization.CultureInfo.InvariantCulture)).ToString("f2")) + "元</color>";
        GetControl<Image>("MechaBG").sprite = Resources.Load<Sprite>("png/mecha-" + level);
    }

    private void GetMache()
    {
        MonoSingleton<GameControl>.Instance.AddFighter(level);
        Close();
    }

    private void GetDmd()
    {
        // After playing the collect effect, GetDmd reuses GetMache, so the ad path also grants the
        // mecha and closes the window.
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, 20);
        GetMache();
    }

    public override void Close()
    {
        base.Close();
        // An ad that has not arrived yet no longer shows over the closed window.
        DKListener.NativeReceivedEvent -= handler;
        DKNativeAds.Remove();
    }
}
