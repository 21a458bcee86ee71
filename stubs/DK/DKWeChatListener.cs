// Stand-in for the WeChat / ads SDK (DK): the WeChat callbacks (login and share), raised by DKWeChatUtils.
public static class DKWeChatListener
{
    public delegate void WeChatLoginHandler(bool isOK, string result);
    public delegate void WeChatSharedHandler();

    public static event WeChatLoginHandler WeChatLoginEvent;
    public static event WeChatSharedHandler WeChatSharedEvent;

    public static void OnWeChatLogin(bool isOK, string result) { if (WeChatLoginEvent != null) WeChatLoginEvent(isOK, result); }

    internal static void OnWeChatShared() { if (WeChatSharedEvent != null) WeChatSharedEvent(); }
}
