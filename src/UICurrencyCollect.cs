/*
 * Credits a reward and then animates it. Paly adds diamonds as a float and reports them to NetSys
 * when a user is logged in, or else adds gold as a BigInteger. It then either plays Package's
 * popup first and flies the icons from its callback, or flies them at once. Fly picks a start
 * point, launches Package.FlyCoinAni toward the top-bar icon and, when that ends, destroys the
 * popup clone found by name under Canvas.
 */
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// 奖励发放：把金币或钻石加给玩家，再播放飞向顶栏图标的收集动画
/// </summary>
public class UICurrencyCollect : MonoSingleton<UICurrencyCollect>
{
    /// <summary>
    /// type 为 Dmd 时发钻石（登录玩家同步到服务器），否则发金币；
    /// isTips 为 true 时先弹出大奖励特效，0.25s 后再飞图标
    /// </summary>
    public void Paly(E_TipsAni type, Transform from, BigInteger amount, bool isTips = false)
    {
        if (type == E_TipsAni.Dmd)
        {
            // The diamond balance is a float, so very large amounts lose precision in this cast.
            SingLeton<MainData>.Instance.PlayerDataDmdCoin += (float)amount;
            if (MonoSingleton<NetSys>.Instance.userInfo != null)
            {
                MonoSingleton<NetSys>.Instance.DmdGet((float)amount, null);
            }
        }
        else
        {
            SingLeton<MainData>.Instance.GameData.Glod += amount;
        }

        if (isTips)
        {
            // The name passed to Fly must match the object PalyTipsAni creates under Canvas, since
            // Fly looks it up as name + "(Clone)".
            MonoSingleton<Package>.Instance.PalyTipsAni(type, (objs) => Fly(type, from, type == E_TipsAni.Dmd ? "DmdLight" : "CoinObjUI"));
        }
        else
        {
            Fly(type, from, null);
        }
    }

    /// <summary>
    /// 从 from 飞到顶栏；窗口已关闭（移到 9999）时从屏幕中间飞。飞完后删掉弹出的特效 tips
    /// </summary>
    void Fly(E_TipsAni type, Transform from, string tips)
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        // A source more than one screen height away from the canvas, such as a closed window moved
        // far off, falls back to the canvas itself.
        Transform start = from != null && Vector3.Distance(from.position, canvas.position) < Screen.height ? from : canvas;
        bool isDmd = type == E_TipsAni.Dmd;
        MonoSingleton<Package>.Instance.FlyCoinAni(start,
            Resources.Load<GameObject>(isDmd ? "Prefabs/PDEffect/dmd_min" : "Prefabs/PDEffect/coin_min"),
            isDmd ? InitDataStr.dmdIcon : InitDataStr.coinIcon, 1, () =>
            {
                GameObject effect = tips == null ? null : GameObject.Find("Canvas/" + tips + "(Clone)");
                if (effect != null)
                {
                    Destroy(effect);
                }
            });
    }
}
