// Stand-in for the WeChat / ads SDK (DK): native ads. Load() gets one on the next frame and raises NativeReceivedEvent.
using UnityEngine.StandIn;

public static class DKNativeAds
{
    static bool ready;

    public static void Load(int index)
    {
        Player.NextFrame(() =>
        {
            ready = true;
            DKListener.OnNativeReceived();
        });
    }

    public static bool IsReady() => ready;

    public static void Show(float x, float y) { }

    public static void Remove() { ready = false; }
}
