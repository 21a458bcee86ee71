// Stand-in for the WeChat / ads SDK (DK): the ad callbacks, raised by DKVideoAds, DKAdUtils and DKNativeAds.
public static class DKListener
{
    public delegate void VideoAdsCompletedHandler(int result);
    public delegate void BannerReceivedHandler();
    public delegate void NativeReceivedHandler();

    public static event VideoAdsCompletedHandler VideoAdsCompletedEvent;
    public static event BannerReceivedHandler BannerReceivedEvent;
    public static event NativeReceivedHandler NativeReceivedEvent;

    internal static void OnVideoAdsCompleted(int result) { if (VideoAdsCompletedEvent != null) VideoAdsCompletedEvent(result); }
    internal static void OnBannerReceived() { if (BannerReceivedEvent != null) BannerReceivedEvent(); }
    internal static void OnNativeReceived() { if (NativeReceivedEvent != null) NativeReceivedEvent(); }
}
