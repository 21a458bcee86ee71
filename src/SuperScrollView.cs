/*
 * Builds a vertical list of items under Viewport/Content from one of three data sources, chosen by
 * type. Shop lists rebuild on every OnEnable with a count set there. The red-envelope list instead
 * rebuilds from Update whenever datasNum or the list object held by RedEnvelopeWnd2 differs from
 * what was last shown. Fill clears the content, caps the count and creates each item through
 * NewItem, which names it by index and stacks it below the one before. SetPrivilege and SetUser
 * then fill in each item's texts and images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// 列表组件：按 type 在 Viewport/Content 下生成条目并从上往下排
/// E_MechaShoop 机甲商店（条目名 "0","1"... 交给 MechaShoopMono.SetLevel），
/// E_PrivilegeShoop 特权商店，RedEnvelope 红包好友列表（数据是 RedEnvelopeWnd2.list_userdata）
/// </summary>
public class SuperScrollView : MonoBehaviour
{
    public ScrollViewType type;
    /// <summary>
    /// 最多生成的条目数
    /// </summary>
    public int maxItemCount;
    /// <summary>
    /// 数据条数；红包列表由 RedEnvelopeWnd2 设置，变了就重建
    /// </summary>
    public int datasNum;

    /// <summary>
    /// Count and list reference used by the last Fill; -1 makes the first red-envelope comparison
    /// in Update trigger a build.
    /// </summary>
    private int shownNum = -1;
    private List<UserData> shownList;

    void OnEnable()
    {
        // 商店列表每次显示都按当前数据重建
        if (type == ScrollViewType.E_MechaShoop)
        {
            // The mecha shop always shows 60 levels, and item i gets level i.
            maxItemCount = datasNum = 60;
        }
        else if (type == ScrollViewType.E_PrivilegeShoop)
        {
            // Three items per entry of Dic_privilege, e.g. 4 entries give 12 items.
            maxItemCount = datasNum = SingLeton<MainData>.Instance.Dic_privilege.Count * 3;
        }
        else
        {
            // RedEnvelope lists are built from Update instead.
            return;
        }
        Fill();
    }

    void Update()
    {
        // The list is compared by reference, so a replaced list triggers a rebuild, but items
        // added to the same list object do not unless datasNum also changes.
        if (type == ScrollViewType.RedEnvelope && (datasNum != shownNum || UserList() != shownList))
        {
            Fill();
        }
    }

    List<UserData> UserList()
    {
        RedEnvelopeWnd2 wnd = SingLeton<WindowSys>.Instance.GetWnd<RedEnvelopeWnd2>();
        return wnd == null ? null : wnd.list_userdata;
    }

    void Fill()
    {
        Transform content = transform.Find("Viewport/Content");
        // Old items are removed before the new ones take the same indexed positions.
        content.DelateAllChild();
        shownNum = datasNum;
        shownList = UserList();
        // Example: maxItemCount 10, datasNum 25 and a user list of 7 give 7 items.
        int count = Mathf.Min(maxItemCount, datasNum);
        if (type == ScrollViewType.RedEnvelope && shownList != null)
        {
            count = Mathf.Min(count, shownList.Count);
        }
        for (int i = 0; i < count; i++)
        {
            GameObject item;
            switch (type)
            {
                case ScrollViewType.E_MechaShoop:
                    item = NewItem(content, "MechaShoopItem", i);
                    item.GetComponent<MechaShoopMono>().SetLevel((uint)i);
                    break;
                case ScrollViewType.E_PrivilegeShoop:
                    SetPrivilege(NewItem(content, "PrivilegeItem", i), i + 1);
                    break;
                case ScrollViewType.RedEnvelope:
                    // With no window list nothing is built; shownList is already stored as null,
                    // so Update rebuilds only when the list or datasNum changes.
                    if (shownList == null)
                    {
                        return;
                    }
                    SetUser(NewItem(content, "FriendItem", i), shownList[i]);
                    break;
            }
        }
    }

    GameObject NewItem(Transform content, string prefab, int i)
    {
        GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/" + prefab));
        item.name = i.ToString();
        item.transform.SetParent(content, false);
        RectTransform rt = item.GetComponent<RectTransform>();
        // Items are stacked by their own height: item 2 with height 150 sits at y = -300. The
        // content's size is not changed here.
        rt.anchoredPosition = new Vector2(0, -i * rt.sizeDelta.y);
        return item;
    }

    /// <summary>
    /// 第 level 个特权（从 1 开始）：已买的显示 Bought，下一个可以用金币买，后面的显示 Lock
    /// </summary>
    void SetPrivilege(GameObject item, int level)
    {
        // The cost and the percentage for this privilege level both come from DataSys.
        DataSys.GetPrivilege(level, out BigInteger spend, out int p);
        int have = SingLeton<MainData>.Instance.GameData.Privilegenum;
        // 顺序是 伤害、攻速、降价，对应技能图标 1、3、2
        int[] icons = { 1, 3, 2 };
        // The icon cycles every three levels: level 1 gives icon 1, level 2 gives icon 3, level 3
        // gives icon 2, and level 4 gives icon 1 again.
        item.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("png/common-skill-" + icons[(level - 1) % 3]);
        item.transform.Find("TxtNum").GetComponent<Text>().text = "+" + p + "%";
        item.transform.Find("TxtCoin").GetComponent<Text>().text = BigIntegers.GetStr(spend);
        // Only one level can be bought: with have = 2, levels 1 and 2 show Bought, level 3 shows
        // the button, and level 4 onward show Lock.
        item.transform.Find("Bought").gameObject.SetActive(level <= have);
        item.transform.Find("Lock").gameObject.SetActive(level > have + 1);
        Button btn = item.transform.Find("BuyBtn").GetComponent<Button>();
        btn.gameObject.SetActive(level == have + 1);
        btn.onClick.AddListener(() =>
        {
            // Privilegenum is raised only inside this callback, which goes out with the cost in
            // the By_Coin broadcast.
            UnityAction buy = () => { SingLeton<MainData>.Instance.GameData.Privilegenum = level; };
            EventCenter.Broadcast(EGameEvet.By_Coin, EBy_Glod.E_ByItem, buy, spend);
            // Rebuilds straight after the broadcast so the states follow whatever Privilegenum now
            // holds.
            Fill();
        });
    }

    void SetUser(GameObject item, UserData user)
    {
        item.transform.Find("NameTxt").GetComponent<Text>().text = user.nickname;
        // Money is shown with two decimals and the yuan sign, e.g. 1.5 becomes "1.50元".
        item.transform.Find("MoneyTxt").GetComponent<Text>().text = user.money.ToString("f2") + "元";
        // The head image loads in a coroutine started on GlobalMonoMgr rather than on this
        // component.
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(user.Usersprite, item.transform.Find("HeadImg").GetComponent<Image>()));
    }
}
