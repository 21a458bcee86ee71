// Stand-in for the WeChat mini-game SDK (WeChatWASM) and the SelleRio SDK: GameControl.cs imports both namespaces but
// uses nothing from them, so each holds one empty type.
namespace WeChatWASM
{
    internal static class WX { }
}

namespace SelleRioSDK
{
    internal static class SDK { }
}
