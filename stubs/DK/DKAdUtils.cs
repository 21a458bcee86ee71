// Stand-in for the WeChat / ads SDK (DK): the banner ad. BannerLoad() gets one on the next frame and raises
// BannerReceivedEvent; from then on the banner has a fixed height.
using UnityEngine.StandIn;

public static class DKAdUtils
{
    const float Height = 180f;
    static bool loaded;

    public static void BannerLoad(bool show, int position)
    {
        Player.NextFrame(() =>
        {
            loaded = true;
            DKListener.OnBannerReceived();
        });
    }

    // 横幅不画出来, 显示/隐藏无可见效果
    public static void BannerShow() { }

    public static void BannerHide() { }

    public static float GetBannerHeight() => loaded ? Height : 0f;
}
