/*
 * Shows the invite payout once five invites are done. SetRefresh totals the money of finished
 * invites and sets the progress fraction and a provisional state. View then fills the scroll list
 * and texts and asks NetSys.RedCashStatus, whose callback replaces state and shows the matching
 * panel from State1 to State3. The withdraw button opens DiamondBankWnd only when the total
 * reaches 100 and the status is not 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedEnvelopeWnd2 : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("Btn2Inveitation").onClick.AddListener(() => {
            MonoSingleton<GameControl>.Instance.StateOpenWnd(delegate
            {
                MonoSingleton<RedShare>.Instance.GetShare();
            }, 1);
        });
        GetControl<Button>("Btn2WithDrawa").onClick.AddListener(() => {
         
        });
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Btn2WithDrawa").onClick.AddListener(OnClickWithDrawa);
    }

    public override void InitModel()
    {
        DKAdUtils.BannerHide();
    }
    public List<UserData> list_userdata;

    private int personNum;

    private float allMoney;

    private float slider;
    /// <summary>
    /// 提现转态 1.审核中 2.满足 3.不满足
    /// </summary>
    private int state;

    private string str;

    public void SetRefresh(List<UserData> _list_hand)
    {
        this.list_userdata = _list_hand;
        personNum = _list_hand.Count;
        allMoney = 0;
        for (int i = 0; i < _list_hand.Count; i++)
        {
            if(_list_hand[i].inactive)
            {
                allMoney += _list_hand[i].money;
            }
        }
        // Progress toward 100: a total of 37.5 gives 0.375.
        slider = allMoney/100;
        // This state holds only until the RedCashStatus callback in View overwrites it.
        if (allMoney >= 100)
        {
            state = 2;
        }
        else
        {
            state = 3;
        }
        View();
    }

    void View()
    {
        SelfTransform.Find("MainPanel/Image/Image/Scroll View").GetComponent<SuperScrollView>().maxItemCount = list_userdata.Count;
        SelfTransform.Find("MainPanel/Image/Image/Scroll View").GetComponent<SuperScrollView>().datasNum = list_userdata.Count;
        GetControl<Text>("PersonNumTxt").text = "好友人数：" + personNum;
        GetControl<Text>("NumTxt").text = allMoney.ToString("f2");
        MonoSingleton<NetSys>.Instance.RedCashStatus((int _state) => { state = _state;
            SelfTransform.Find("MainPanel/Image/Image/State1").gameObject.SetActive(_state == 1);
            SelfTransform.Find("MainPanel/Image/Image/State2").gameObject.SetActive(_state == 2);
            SelfTransform.Find("MainPanel/Image/Image/State3").gameObject.SetActive(_state == 3);
            if (_state == 3)
            {
                // The shortfall is hongbao, read with a '.' decimal point, minus the total:
                // hongbao "100.00" and a total of 37.5 give 62.5.
                str = "满" + MonoSingleton<NetSys>.Instance.userInfo.hongbao + "元即可提现，仅差" + (float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, System.Globalization.CultureInfo.InvariantCulture) - allMoney) + "元";
                GetControl<Text>("State3Txt").text = str;
                GetControl<Slider>("Slider").value = slider;
            }
        });
    }
    private void OnClickWithDrawa()
    {
        if (allMoney >= 100)
        {
            // Status 1 only shows a tip; any other status opens the bank window, sets state to 2
            // and has View query the status again.
            if (state == 1)
            {
                SingLeton<WindowSys>.Instance.OpenTips("提现审核中");
            }
            else
            {
                SingLeton<WindowSys>.Instance.OpenWnd<DiamondBankWnd>();
                SingLeton<WindowSys>.Instance.GetWnd<DiamondBankWnd>().SetMoneyNumber(-1);
                state = 2;
                View();
            }
        }
        else
        {
            // The tip is the text built by the last state-3 callback in View.
            SingLeton<WindowSys>.Instance.OpenTips(str);
        }
    }
    public override void Close()
    {
        base.Close();
        DKAdUtils.BannerShow();
    }
}
