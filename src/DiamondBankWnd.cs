/*
 * Withdrawal form. Three input fields are copied into str1 to str3 as the user types, and the
 * confirm button sends them to NetSys. SetMoneyNumber decides the request: -1 sends RedCash with
 * the hongbao balance, and any other amount sends DmdCashCoin with that amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondBankWnd : BaseWnd
{
    private int money;

    private int _moneyNumber;

    private int n;
    string str1 = "", str2 = "", str3 = "";
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        SelfTransform.Find("MainPanel/InputField").GetComponent<InputField>().onValueChanged.AddListener(EventChange1);
        SelfTransform.Find("MainPanel/InputField (1)").GetComponent<InputField>().onValueChanged.AddListener(EventChange2);
        SelfTransform.Find("MainPanel/InputField (2)").GetComponent<InputField>().onValueChanged.AddListener(EventChange3);
        GetControl<Button>("Btn2True").onClick.AddListener(EventBtnOnClick);
    }

    public override void InitModel()
    {
        DKAdUtils.BannerHide();
    }

    private void EventChange1(string str)
    {
        str1 = str;
    }

    private void EventChange2(string str)
    {
        str2 = str;
    }

    private void EventChange3(string str)
    {
        str3 = str;
    }

    private void EventBtnOnClick()
    {
        // The -1 case sends no amount. The other case formats money with the "n" format, which
        // adds group separators and two decimals, for example 1,234.00 for 1234 under an English
        // culture.
        if ( _moneyNumber == -1)
        {
            MonoSingleton<NetSys>.Instance.RedCash(str1,str2,str3);
        }
        else
        {
            MonoSingleton<NetSys>.Instance.DmdCashCoin(money.ToString("n"), str1, str2, str3);
        }
    }


    /// <summary>
    /// SetMoneyNumber has to be called before the button is used, because _moneyNumber defaults to 0 and 0
    /// would take the coin path.
    /// </summary>
    public void SetMoneyNumber(int n)
    {
        money = n;
        _moneyNumber = n;
        if (n == -1)
        {
            // The hongbao string is parsed with the invariant culture and truncated to an int for
            // money, while the label shows the float as parsed: "12.5" stores 12 but displays
            // 12.5.
            money = (int)float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, System.Globalization.CultureInfo.InvariantCulture);
        }
        GetControl<Text>("TxtDrawa").text = "提现金额：" + (n == -1 ? float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, System.Globalization.CultureInfo.InvariantCulture) : n) + "元";
    }


    public override void Close()
    {
        base.Close();
        DKAdUtils.BannerShow();
    }
}
