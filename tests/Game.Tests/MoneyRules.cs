using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules under the diamonds, the gold exchange and the invites: the server's replies to earncoin, inviteelist,
// hbcashstatus and hbcash, the exchange rate and steps, the invite slots and the red-envelope states (the cash-out and
// its history are in MoneyJobs).
[Collection("game")]
public class MoneyRules
{
    static NetSys Net => MonoSingleton<NetSys>.Instance;
    static WindowSys Wnds => SingLeton<WindowSys>.Instance;

    // Windows in-process (one canvas); an empty tip so that the next one shows.
    static void Ui()
    {
        if (Wnds._allWnds == null) Wnds.Init(new GameObject("Canvas").transform);
        Wnds.OpenTips("");
    }

    static string Tip() => Wnds.GetWnd<TipsWnd>().GetControl<Text>("TipsTxt").text;

    // Replies come on a background task: run frames until they have been handled.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 150 && !done(); i++)
        {
            GameFixture.Frames(1);
            System.Threading.Thread.Sleep(20);
        }
        Assert.True(done());
    }

    static void SignIn(string url, string code, string hongbao)
    {
        Environment.SetEnvironmentVariable("DK_SERVER_URL", url);
        Net.code = code;
        Net.userInfo = new NetUserInfo { nickname = "n", avatarurl = url + "avatar", hongbao = hongbao, coins = "0", refreshday = "", coincashratio = "0.001" };
    }

    static void Done()
    {
        Net.ClearNetInfo();
        Wnds.OpenTips("");
        Time.timeScale = 1;
    }

    [Fact]
    public void EarnCoinCreditsUpToTheDailyCapAndErrorRepliesShowTips()
    {
        Ui();
        using (var run = new GameRun(withServer: true))
        {
            SignIn(run.Env["DK_SERVER_URL"], "rules-earn", "0.00");
            bool ok = false;
            Net.DmdGet(300, () => ok = true);
            Until(() => ok);
            SingLeton<MainData>.Instance.IsFull = false;
            ok = false;
            Net.DmdGet(19701, () => ok = true);
            Until(() => Tip() != "");
            Assert.Equal("钻石已达每日上限", Tip());
            Assert.True(SingLeton<MainData>.Instance.IsFull);
            Assert.False(ok);
            Assert.Contains("\"coins\":\"300\"", MoneyJobs.Post(run, "info", "code=rules-earn"));
            Wnds.OpenTips("");
            Net.code = null;
            Net.DmdGet(5, null);
            Until(() => Tip() != "");
            Assert.Equal("非法请求！", Tip());
        }
        // A server that answers dberror: the actions that parse the error twice give the tip too.
        string url;
        using (GameRun.Answer(() => "{\"error\":\"dberror\"}", out url))
        {
            SignIn(url, "rules-db", "0.00");
            foreach (Action call in new Action[] { () => Net.DmdGet(5, null), () => Net.RedInfo(), () => Net.RedCashStatus(s => { }), () => Net.RedCash("a", "b", "c") })
            {
                Wnds.OpenTips("");
                call();
                Until(() => Tip() != "");
                Assert.Equal("数据错误！", Tip());
            }
        }
        Done();
    }

    [Fact]
    public void ExchangeRateIsRankSquaredTimesTenWithinTheDiamonds()
    {
        Ui();
        MainData md = SingLeton<MainData>.Instance;
        md.GameData = new PlayerData();
        md.GameData.Level = 3;
        md.PlayerDataDmdCoin = 1000;
        Wnds.OpenWnd<GoldExchangeWnd>();
        GoldExchangeWnd w = Wnds.GetWnd<GoldExchangeWnd>();
        Func<string, string> press = b => { w.GetControl<Button>(b).onClick.Invoke(); return w.GetControl<Text>("DmdTxt").text; };
        // 90 gold a diamond; steps of 90 gold until a tenth of the amount is more (990 -> 1089).
        Assert.Equal("1", press("Add"));
        for (int i = 0; i < 10; i++) press("Add");
        Assert.Equal("12.1", press("Add"));
        press("Button");
        Assert.Equal(11089, (int)md.GameData.Glod);
        Assert.Equal(987.9f, md.PlayerDataDmdCoin, 2);
        Assert.Equal("0", w.GetControl<Text>("DmdTxt").text);
        Assert.Equal("0", press("Sub"));
        // Rank 0 counts as 1: 10 gold a diamond; no more than the diamonds cover.
        md.GameData.Level = 0;
        md.PlayerDataDmdCoin = 1;
        Wnds.OpenWnd<GoldExchangeWnd>();
        Assert.Equal("1", press("Add"));
        Assert.Equal("1", press("Add"));
        w.Close();
        md.PlayerDataDmdCoin = 0;
        md.GameData = new PlayerData();
        Done();
    }

    static NetInviteelist Invites(string url, int waiting, params string[] got) => new NetInviteelist
    {
        gotlist = got.Select(h => new Gotlist { nickname = "f", avatarurl = url + "avatar", hongbao = h }).ToArray(),
        waitlist = Enumerable.Range(0, waiting).Select(i => new Waitlist { nickname = "w", avatarurl = url + "avatar" }).ToArray()
    };

    [Fact]
    public void InvitesFillTheSlotsAndFiveFinishedLeadToTheWithdraw()
    {
        Ui();
        using (var run = new GameRun(withServer: true))
        {
            string url = run.Env["DK_SERVER_URL"];
            SignIn(url, "rules-red", "100.00");
            Wnds.OpenWnd<RedEnvelopeWnd>();
            RedEnvelopeWnd red = Wnds.GetWnd<RedEnvelopeWnd>();
            Until(() => red.GetControl<Text>("TxtBtn").text.Contains("0/5"));
            // The amounts have a '.' decimal point also on a device whose locale writes ','.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            red.UserDatas(Invites(url, 1, "12.5", "20"));
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(12.5f, red.list_userdata[0].money);
            Assert.Contains("（2/5）", red.GetControl<Text>("TxtBtn").text);
            Assert.Equal("100", red.GetControl<Text>("MoneyTxt").text);
            Func<int, float> face = i => red.GetControl<Image>("AddPoint" + i).transform.Find("UserFG(Clone)/Mask/HandImg").GetComponent<Coffee.UIExtensions.UIEffect>().effectFactor;
            Assert.Equal(new[] { 0f, 0f, 1f }, new[] { face(1), face(2), face(3) });
            Assert.Equal(-374.5f + 3 * 149.5f, red.GetControl<Image>("BubbleFaiger").GetComponent<RectTransform>().anchoredPosition.x);

            // Five finished: the withdraw screen; under 100 its button tells the shortfall.
            red.UserDatas(Invites(url, 0, "30", "30", "20", "10", "5"));
            RedEnvelopeWnd2 w2 = Wnds.GetWnd<RedEnvelopeWnd2>();
            Transform state3 = w2.SelfTransform.Find("MainPanel/Image/Image/State3");
            Until(() => w2.GetControl<Text>("State3Txt").text != "");
            Assert.Equal("好友人数：5", w2.GetControl<Text>("PersonNumTxt").text);
            Assert.Equal("95.00", w2.GetControl<Text>("NumTxt").text);
            Assert.Equal(0.95f, w2.GetControl<Slider>("Slider").value, 3);
            Assert.Equal(5, w2.SelfTransform.Find("MainPanel/Image/Image/Scroll View/Viewport/Content").childCount);
            w2.GetControl<Button>("Btn2WithDrawa").onClick.Invoke();
            Assert.Equal("满100.00元即可提现，仅差5元", Tip());

            // 100 or more: the form, whose button sends hbcash (the stand-in's envelope is under 100).
            state3.gameObject.SetActive(false);
            w2.SetRefresh(red.list_userdata.Select(u => new UserData(u.nickname, u.money + 2, u.Usersprite, true)).ToList());
            Until(() => state3.gameObject.activeSelf);
            w2.GetControl<Button>("Btn2WithDrawa").onClick.Invoke();
            DiamondBankWnd bank = Wnds.GetWnd<DiamondBankWnd>();
            Assert.Equal("提现金额：100元", bank.GetControl<Text>("TxtDrawa").text);
            Wnds.OpenTips("");
            bank.GetControl<Button>("Btn2True").onClick.Invoke();
            Until(() => Tip() != "");
            Assert.Equal("红包不满100元！", Tip());
            bank.Close();
            w2.Close();
        }
        Done();
    }
}
