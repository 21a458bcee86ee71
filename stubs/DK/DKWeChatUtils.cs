// Stand-in for the WeChat / ads SDK (DK): WeChat sign-in, share, the invite QR code and the server address.
// Settings: DK_WECHAT=1 (running inside WeChat), DK_WECHAT_CODE (login code, default test-user), DK_SERVER_URL.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

public static class DKWeChatUtils
{
    public static bool Available() => Environment.GetEnvironmentVariable("DK_WECHAT") == "1";

    public static void Login()
    {
        bool ok = Available();
        string code = Environment.GetEnvironmentVariable("DK_WECHAT_CODE");
        if (string.IsNullOrEmpty(code)) code = "test-user";
        Player.NextFrame(() => DKWeChatListener.OnWeChatLogin(ok, ok ? code : "微信不可用"));
    }

    public static void Share(float posx, float posy, string imagePath, bool toFriend)
    {
        Player.NextFrame(DKWeChatListener.OnWeChatShared);
    }

    // 写一张 size x size 的空白二维码图片到数据目录
    public static string GetQRCodeImagePath(string code, int size)
    {
        string path = Path.Combine(Player.DataDir, "qrcode.png");
        File.WriteAllBytes(path, new Texture2D(size, size).EncodeToPNG());
        return path;
    }

    public static string GetServerURL(string action)
    {
        string url = Environment.GetEnvironmentVariable("DK_SERVER_URL");
        if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8600/";
        return (url.EndsWith("/") ? url : url + "/") + action;
    }
}
