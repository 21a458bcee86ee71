/*
 * Money features played as scripted steps through GameRun.Play: wait, click, press and release,
 * type and dump. GameRun.Part then picks dump outputs by index (without an index, the last) for
 * text checks. InWeChat runs start with a server and DK_WECHAT set, so the login button path is
 * taken. Post calls the server directly, either to seed the account before play or to read it back
 * afterwards. Each test ends by requiring that run.Errors holds no exception.
 */
using System.Net.Http;
using System.Text;
using Xunit;

// Crediting diamonds, the gold exchange, the cash-out and its history, the invite red envelope, played through the
// start program (the five-invite reward needs five finished invites, which the server stand-in never lists: see
// MoneyRules).
public class MoneyJobs
{
    /// <summary>
    /// Step strings shared by the tests. SignIn claims the sign-in by clicking lgTxt113 in the sign
    /// window.
    /// </summary>
    const string Login = "click BtnWXDL", SignIn = "click Canvas/View/SignWnd(Clone)/lgTxt113";

    // A server action posted straight to the stand-in (what earlier play left on the account, or a look at it).
    public static string Post(GameRun run, string action, string form) =>
        new HttpClient().PostAsync(run.Env["DK_SERVER_URL"] + action,
            new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;

    /// <summary>
    /// The caller owns the returned run and disposes it with using.
    /// </summary>
    static GameRun InWeChat()
    {
        var run = new GameRun(withServer: true);
        run.Env["DK_WECHAT"] = "1";
        return run;
    }

    [Fact]
    public void SignedInDiamondsReachTheServer()
    {
        using (GameRun run = InWeChat())
        {
            // Signing in gives 20 diamonds on screen, and the same 20 must show in the server's
            // info for test-user.
            string t = run.Play("wait 1", Login, "wait 1.5", "click game-menu-sign", "wait 0.3", SignIn, "wait 1.5", "dump dmdBGBtn");
            Assert.Contains("dmdCoinTxt Text=\"20\"", GameRun.Part(t, "dump"));
            Assert.Contains("\"coins\":\"20\"", Post(run, "info", "code=test-user"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void DiamondsBuyGoldWithButtonsAndHold()
    {
        using (var run = new GameRun())
        {
            // The run's language is set through its environment, like the server variable.
            run.Env["GAME_LANGUAGE"] = "English";
            const string wnd = "Canvas/View/GoldExchangeWnd(Clone)";
            string t = run.Play("wait 1", "click game-menu-sign", "wait 0.3", SignIn, "wait 1.5", "click Canvas/View/SignWnd(Clone)/CloseBtn",
                "click game-menu-bank", "wait 0.3", "click Add", "click Add", "click Sub", "dump " + wnd,
                "press Add", "wait 1", "release Add", "dump " + wnd, "click Button", "wait 0.2", "dump " + wnd, "dump game-top-bg");
            // Rank 1: 10 gold a diamond, 20 diamonds buy at most 200 gold.
            Assert.Contains("Input=\"10\"", GameRun.Part(t, "dump", 0));
            // Holding Add for a second climbs in steps and stops at 200, the most that 20 diamonds
            // buy at 10 gold each.
            Assert.Matches("Input=\"(1\\d\\d|200)\"", GameRun.Part(t, "dump", 1));
            // After the exchange button, the input returns to 0.
            Assert.Contains("Input=\"0\"", GameRun.Part(t, "dump", 2));
            string top = GameRun.Part(t, "dump");
            // Gold rises by 100–200 to 10.1k or 10.2k. Diamonds drop from 20 to a single digit, so
            // at least 10 were spent.
            Assert.Matches("TxtCoin Text=\"10\\.[12]k\"", top);
            Assert.Matches("dmdCoinTxt Text=\"\\d\"", top);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void CashOutTakesDiamondsAndTheServerSaysLack()
    {
        using (GameRun run = InWeChat())
        {
            // 2500 coins are seeded, which the window shows as ≈2.50元, so 1000 coins make 1元.
            Post(run, "earncoin", "code=test-user&coins=2500&refreshday=&rval=1");
            // Btn2True is clicked three times. The first two take 1000 coins each (2500 → 1500 →
            // 500), and the third finds too few.
            string t = run.Play("wait 1", Login, "wait 1.5", "click game-menu-bank", "wait 1", "dump Canvas/View/WithdrawaWnd(Clone)",
                "click MoneyBtn1", "dump TipsTxt", "click MoneyBtn0", "wait 0.3", "dump TxtDrawa",
                "type InputField zs@example.com", "type InputField (1) 张三", "type InputField (2) 13800000000",
                "dump Canvas/View/DiamondBankWnd(Clone)/MainPanel",
                "click Btn2True", "wait 1", "click Btn2True", "wait 1", "click Btn2True", "wait 1", "dump TipsTxt");
            // Dumps by index: 0 the window, 1 the tip after MoneyBtn1, 2 the amount, 3 the form,
            // last the final tip.
            string wnd = GameRun.Part(t, "dump", 0);
            Assert.Contains("≈2.50元", wnd);
            Assert.Contains("MoneyTxt0 Text=\"1元\"", wnd);
            Assert.Contains("余额不足", GameRun.Part(t, "dump", 1));
            Assert.Contains("提现金额：1元", GameRun.Part(t, "dump", 2));
            string form = GameRun.Part(t, "dump", 3);
            Assert.Contains("InputField Input=\"zs@example.com\"", form);
            Assert.Contains("InputField (1) Input=\"张三\"", form);
            Assert.Contains("InputField (2) Input=\"13800000000\"", form);
            Assert.Contains("钻石不足", GameRun.Part(t, "dump"));
            Assert.Contains("\"coins\":\"500\"", Post(run, "info", "code=test-user"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void HistoryListsTheCashOuts()
    {
        using (GameRun run = InWeChat())
        {
            const string hist = "dump Canvas/View/GetMoneyHistory1Wnd(Clone)";
            // With no cash-outs yet, the history shows its empty text.
            string t = run.Play("wait 1", Login, "wait 1.5", "click game-menu-bank", "wait 1", "click HistoryBtn", "wait 1", hist);
            Assert.Contains("暂无提现记录", GameRun.Part(t, "dump"));
            Post(run, "earncoin", "code=test-user&coins=9000&refreshday=&rval=1");
            // i/7 is integer division, so i = 1–6 ask for 1元 and i = 7 for 2元. That costs 8000 of
            // the 9000 coins.
            for (int i = 1; i <= 7; i++) Post(run, "cashcoin", "code=test-user&rmb=" + (i / 7 + 1) + ".00&zfb=a&name=b&phone=c");
            // Playing again on the same run reads the cash-outs just posted.
            t = run.Play("wait 1.5", "click game-menu-bank", "wait 1", "click HistoryBtn", "wait 1", hist);
            string d = GameRun.Part(t, "dump");
            // The newest five, newest first.
            Assert.Equal(6, d.Split("MoneyHistoryBox").Length);
            Assert.Matches("MoneyHistoryBox0\n.*支付宝提现.*\n.*\n.*\\+2元.*未审核", d);
            Assert.Matches("MoneyHistoryBox4\n.*\n.*\n.*\\+1元", d);
            Assert.DoesNotContain("lgTxt157", d);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void InviteScreenShowsTheEnvelopeAndSharingCounts()
    {
        using (GameRun run = InWeChat())
        {
            const string wnd = "Canvas/View/RedEnvelopeWnd(Clone)";
            // After sharing from a slot, the task row Task3 is dumped to see whether the share
            // counted.
            string t = run.Play("wait 1", Login, "wait 1.5", "click game-menu-invite", "wait 1", "dump " + wnd,
                "click " + wnd + "/AddPoint3", "wait 1", "click WXBtn", "wait 1", "click " + wnd + "/CloseBtn",
                "click game-menu-task", "wait 0.5", "dump Canvas/View/TaskWnd(Clone)/MainPanel/SVTask/Task3");
            string d = GameRun.Part(t, "dump", 0);
            // A new account shows 0 and 00 in the money texts, a 0/5 count, and a UserFG entry
            // under slot 0.
            Assert.Contains("MoneyTxt Text=\"0\"", d);
            Assert.Contains("MoneyTxtFloat Text=\"00\"", d);
            Assert.Contains("（0/5）", d);
            Assert.Matches("AddPoint0.*\n *UserFG", d);
            // A claim button on Task3 means the share fulfilled that task.
            Assert.Contains("BtnGetAward3", GameRun.Part(t, "dump"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }
}
