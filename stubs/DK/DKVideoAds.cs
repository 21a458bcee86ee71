// Stand-in for the WeChat / ads SDK (DK): rewarded video ads. Ready after Load() until Show(); the ad "plays" at once
// and reports 0 (watched to the end) on the next frame.
using UnityEngine.StandIn;

public static class DKVideoAds
{
    static bool ready;

    public static void Load() { ready = true; }

    public static bool IsReady() => ready;

    public static void Show()
    {
        if (!ready) return;
        ready = false;
        Player.NextFrame(() => DKListener.OnVideoAdsCompleted(0));
    }
}
