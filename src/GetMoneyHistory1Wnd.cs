/*
 * Lists cash withdrawal records. InitModel asks NetSys.DmdCashRecord for them, and View fills up
 * to five fixed boxes found in Initial. The empty label shows when there are no records and unused
 * boxes are hidden. Each filled box gets a type, a time, and a rich-text line built from the
 * amount, status and log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetMoneyHistory1Wnd : BaseWnd
{
    private List<Transform> List_ViewBox;

    private Transform null_Trans;

    private string txt48 = "<color=#F5E945><size=48>+";

    private string txt30 = "<color=#ED5445><size=30>";

    private string txt30Log = "<color=#67A2EB><size=30>";

    private string txtend48 = "元</size></color>";

    private string txtend = "</size></color>";

    private string txtStatus0 = "<color=#ED5445><size=30>未通过审核</size></color>";

    private string txtStatus1 = "<color=#ED5445><size=30>审核中</size></color>";

    private string txtStatus2 = "<color=#ED5445><size=30>审核没过</size></color>";

    private string txtLF = "\n";

    private string StrType;

    private string StrTime;

    private string StrWarn;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        // The list and the empty label are created only if they are not already set.
        if (List_ViewBox == null)
        {
            List_ViewBox = new List<Transform>();
        }
        if (null_Trans == null)
        {
            null_Trans = GetControl<Text>("lgTxt157").transform;
        }
        for (int i = 0; i < 5; i++)
        {
            List_ViewBox.Add(SelfTransform.Find("MainPanel/Image/Scroll View/Viewport/Content/MoneyHistoryBox" + i));
        }
    }

    public override void InitModel()
    {
        MonoSingleton<NetSys>.Instance.DmdCashRecord(View);
    }

    private void View(List<History> list_History)
    {
        null_Trans.gameObject.SetActive(list_History.Count == 0);
        // With 7 records, the loop below reads records 2 to 6 into boxes 4 to 0, so record 6 lands
        // in box 0.
        for (int i = 0; i < 5; i++)
        {
            // Box i is shown only when an i-th record exists: with 3 records, boxes 0 to 2 show
            // and boxes 3 and 4 are hidden.
            NullBox(i, i < list_History.Count);
        }
        // Only the newest 5 records fit the boxes; the newest goes to box 0.
        for (int i = Mathf.Max(0, list_History.Count - 5); i < list_History.Count; i++)
            SetMoneyBox(list_History.Count - 1 - i, list_History[i].PyChanel, list_History[i].Time, list_History[i].Coin, list_History[i].status, list_History[i].log);
    }

    private void SetMoneyBox(int index, int PyChanel, string Time, int Coin, int status, string log)
    {
        Transform box = List_ViewBox[index];
        // A channel other than 0 or 1 leaves StrType as the previous box set it.
        switch (PyChanel)
        {
            case 0:
                StrType = "支付宝提现";
                break;
            case 1:
                StrType = "微信提现";
                break;
        }
        StrTime = Time;

        // Status 1 shows only the yellow +amount. Status 0 and any other status add a second line:
        // red status text followed by the blue log, with different wording for each.
        StrWarn =status == 1 ? txt48 + Coin + txtend48 : status == 0 ? txt48 + Coin + txtend48 + txtLF + txt30 + "未通过审核" + txtend + txt30Log + log + txtend : txt48 + Coin + txtend48 + txtLF + txt30 + "未审核" + txtend + txt30Log + log + txtend;

        box.Find("TxtType").GetComponent<Text>().text = StrType;
        box.Find("TxtTime").GetComponent<Text>().text = StrTime;
        box.Find("TxtWarn").GetComponent<Text>().text = StrWarn;
    }

    private void NullBox(int index, bool ison)
    {
        List_ViewBox[index].gameObject.SetActive(ison);
    }
}
