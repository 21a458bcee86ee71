/*
 * Maps each red dot type to a condition object and keeps the RedDotItem components it attached to
 * main-menu buttons. Initilize rebuilds the conditions and attaches an item to each named button
 * that is found, has a child named RedDot, and has no item yet; NotifyAll then re-evaluates only
 * the items listing the given type. The two static arrays are parallel, so button i gets type i.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红点管理：每种红点类型对应一个条件类，主界面按钮上的 RedDotItem 按类型刷新
/// </summary>
public class RedDotManager : SingLeton<RedDotManager>
{
    private Dictionary<RedDotType, RedDotBase> conditions = new Dictionary<RedDotType, RedDotBase>();
    private List<RedDotItem> items = new List<RedDotItem>();

    // 主界面按钮名和它的红点类型，红点是按钮下名为 "RedDot" 的子物体
    private static readonly string[] btnNames = { "game-menu-task", "game-menu-sign", "ChallengeBtn", "RankBtn", "ShopBtn", "game-menu-invite" };
    private static readonly RedDotType[] btnTypes = { RedDotType.Red_Task, RedDotType.Red_Sign, RedDotType.Red_Chanllenge, RedDotType.Red_UpRank, RedDotType.Red_Shop, RedDotType.Red_Invite };

    /// <summary>
    /// 重新填充条件，并给主界面按钮绑定红点；可以重复调用，已绑定的不会丢
    /// </summary>
    public void Initilize()
    {
        // Clearing first lets a repeat call use Add without a duplicate-key exception.
        conditions.Clear();
        conditions.Add(RedDotType.Email_UnReadSystem, new RedDot_EmailUnReadSystem());
        conditions.Add(RedDotType.Email_UnReadPlayer, new RedDot_EmailUnReadPlayer());
        conditions.Add(RedDotType.Red_Task, new RedDot_EmailUnReadTask());
        conditions.Add(RedDotType.Red_Sign, new RedDot_EmailUnReadSign());
        conditions.Add(RedDotType.Red_Chanllenge, new RedDot_EmailUnReadChanllenge());
        conditions.Add(RedDotType.Red_UpRank, new RedDot_EmailUnReadUpRank());
        conditions.Add(RedDotType.Red_Shop, new RedDot_EmailUnReadShop());
        conditions.Add(RedDotType.Red_Invite, new RedDot_EmailUnReadInvite());

        // 场景重载后旧按钮已销毁
        items.RemoveAll(item => item == null);
        for (int i = 0; i < btnNames.Length; i++)
        {
            GameObject btn = GameObject.Find(btnNames[i]);
            // GameObject.Find returns only active objects, so an inactive button is skipped, and a
            // button that already has an item is left as it is.
            if (btn == null || btn.GetComponent<RedDotItem>() != null)
            {
                continue;
            }
            // Transform.Find looks only at direct children, so the dot must sit right under the
            // button.
            Transform dot = btn.transform.Find("RedDot");
            if (dot == null)
            {
                continue;
            }
            RedDotItem item = btn.AddComponent<RedDotItem>();
            item.redDotTypes.Add(btnTypes[i]);
            item.redDot = dot.gameObject;
            items.Add(item);
            // 绑定时按当前条件显示一次（商店红点不会被定时刷新）
            item.Refresh(null);
        }
    }

    public RedDotBase GetCondition(RedDotType type)
    {
        RedDotBase condition;
        conditions.TryGetValue(type, out condition);
        return condition;
    }

    /// <summary>
    /// 刷新所有绑定了这个类型的红点
    /// </summary>
    public void NotifyAll(RedDotType type, object[] objs = null)
    {
        // The null check covers buttons destroyed since the last Initilize.
        foreach (RedDotItem item in items)
        {
            if (item != null && item.redDotTypes.Contains(type))
            {
                item.Refresh(objs);
            }
        }
    }
}
