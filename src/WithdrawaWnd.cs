using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Diamond cash-out hub (Chinese build). Lists the amounts from NetSys.DmdCashInfo; a pick opens
/// DiamondBankWnd for the account details. Cashing out needs a WeChat login.
/// </summary>
public class WithdrawaWnd : BaseWnd
{
    /// <summary>
    /// Amount buttons MoneyBtn0..5 in the view; those past the server's list are hidden.
    /// </summary>
    private const int BtnNum = 6;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("HistoryBtn").onClick.AddListener(() =>
        {
            if (IsLogin())
                SingLeton<WindowSys>.Instance.OpenWnd<GetMoneyHistory1Wnd>();
        });
        GetControl<Button>("GetMoney2Btn").onClick.AddListener(() => SingLeton<WindowSys>.Instance.OpenWnd<GetMoney2Wnd>());
        for (int i = 0; i < BtnNum; i++)
        {
            int k = i;
            GetControl<Button>("MoneyBtn" + i).onClick.AddListener(() => OnClickMoney(k));
        }
    }

    public override void InitModel()
    {
        ViewUpdata();
        // A guest has no code, so the server is asked only after login.
        if (MonoSingleton<NetSys>.Instance.userInfo != null)
            MonoSingleton<NetSys>.Instance.DmdCashInfo(ViewUpdata);
    }

    private void ViewUpdata()
    {
        GetControl<Text>("lgTxt147").text = LanguageSys.GetLanguage(147) + BigIntegers.GetStr(new System.Numerics.BigInteger(SingLeton<MainData>.Instance.PlayerDataDmdCoin)) + "<color=#F5E945>≈" + Money().ToString("f2") + "元</color>";
        int[] list = List();
        for (int i = 0; i < BtnNum; i++)
        {
            GetControl<Button>("MoneyBtn" + i).gameObject.SetActive(i < list.Length);
            if (i < list.Length)
                GetControl<Text>("MoneyTxt" + i).text = list[i] + "元";
        }
    }

    private void OnClickMoney(int k)
    {
        if (!IsLogin()) return;
        int amount = List()[k];
        if (Money() < amount)
        {
            SingLeton<WindowSys>.Instance.OpenTips(TipsType.MoneyDeficit);
            return;
        }
        SingLeton<WindowSys>.Instance.OpenWnd<DiamondBankWnd>();
        SingLeton<WindowSys>.Instance.GetWnd<DiamondBankWnd>().SetMoneyNumber(amount);
    }

    private bool IsLogin()
    {
        if (MonoSingleton<NetSys>.Instance.userInfo != null) return true;
        SingLeton<WindowSys>.Instance.OpenTips("请先登录微信");
        return false;
    }

    /// <summary>
    /// Cash value of the diamonds; the ratio from DmdCashInfo wins over the one in the user info.
    /// </summary>
    private float Money()
    {
        NetSys net = MonoSingleton<NetSys>.Instance;
        if (net.userInfo == null) return 0;
        string ratio = net.coinCashInfo != null ? net.coinCashInfo.coincashratio : net.userInfo.coincashratio;
        return Mathf.Max(0, SingLeton<MainData>.Instance.PlayerDataDmdCoin * float.Parse(ratio, System.Globalization.CultureInfo.InvariantCulture));
    }

    private int[] List()
    {
        NetSys net = MonoSingleton<NetSys>.Instance;
        return net.userInfo != null && net.coinCashInfo != null && net.coinCashInfo.list != null ? net.coinCashInfo.list : new int[0];
    }
}
