/*
 * Drives the game through GameRun with scripted commands (waits, clicks, toggles, drags and dumps
 * of named UI objects), then checks the dumped text, files in the run's data directory and the
 * captured errors. Most tests start from InWeChat, which runs with the server and sets DK_WECHAT,
 * and several seed a server save for the test-user code through MoneyJobs.Post before playing. A
 * test can call Play more than once on the same run, so a later call sees what an earlier one
 * saved or forgot. Where one Play call dumps more than once, GameRun.Part picks a dump out of the
 * transcript by index or by the dump command's text.
 */
using System;
using System.IO;
using Xunit;

// Signing in and out, guest play, load and save, share, agreement texts, ads (start program).
public class AccountJobs
{
    /// <summary>
    /// Top dumps the top bar, where the coin text is read. NoConsent is the tip expected in the
    /// first dump after a login click made with the agreement toggle off.
    /// </summary>
    const string Top = "dump game-top-bg", NoConsent = "请先阅读并同意用户协议和隐私政策";

    /// <summary>
    /// Runs with the server and sets DK_WECHAT to "1" before any Play call, so every test built on
    /// it takes the WeChat login path.
    /// </summary>
    static GameRun InWeChat()
    {
        var run = new GameRun(withServer: true);
        run.Env["DK_WECHAT"] = "1";
        return run;
    }

    // A server save for test-user (the stand-in's login code) holding these coins, saved at this time.
    static void ServerSave(GameRun run, int glod, DateTime saved, string more) => Assert.Equal("ok", MoneyJobs.Post(run, "setitem",
        "code=test-user&data=" + Uri.EscapeDataString("{\"Glod\":\"" + glod + "\",\"TimeData\":\"" + saved + "@_@_@_@_@\"" + more + "}")));

    /// <summary>
    /// Each call has exactly one dump, so the dump Part returns is that one. Tests pass DownArea
    /// instead of Top when they compare whole grids.
    /// </summary>
    static string Coins(GameRun run, string dump = Top) => GameRun.Part(run.Play("wait 1.5", dump), "dump");

    [Fact]
    public void WeChatLoginNeedsTheAgreementAndLoadsTheServerSave()
    {
        using (var run = InWeChat())
        {
            ServerSave(run, 55555, DateTime.Now.AddDays(-3), ",\"byTimes\":\"0,0,0\"");
            // The first login click happens with the agreement toggle off and must be refused.
            // Dump 0 holds that refusal; the later dump is taken after the toggle is turned on and
            // the login succeeds.
            string t = run.Play("wait 1", "toggle Toggle off", "click BtnWXDL", "wait 0.2", "dump Canvas/View",
                "toggle Toggle on", "wait 0.3", "click BtnWXDL", "wait 1.5", "dump Canvas/View");
            Assert.Contains(NoConsent, GameRun.Part(t, "dump", 0));
            string main = GameRun.Part(t, "dump");
            // The 55555 coins of the server save are shown as "55.5k", cut to three significant
            // digits rather than rounded up to 55.6k; likewise 77777 shows as "77.7k" and 9900 as
            // "9.90k" below.
            Assert.Contains("TxtCoin Text=\"55.5k\"", main);
            Assert.Contains("lgTxt148 Text=\"玩家1\"", main);
            // The signed-in view must not open GameCreatWnd, while the guest and logout tests
            // below expect it.
            Assert.DoesNotContain("GameCreatWnd", main);
            // The saved usercode signs in at the next start.
            Assert.Contains("lgTxt148 Text=\"玩家1\"", Coins(run));
            // Every test that checks errors only requires that no logged error contains
            // "Exception".
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void GuestPlaysAfterTheAgreementAndIsNotRemembered()
    {
        using (var run = InWeChat())
        {
            string t = run.Play("wait 1", "toggle Toggle off", "click TxtBtn2YKDL", "wait 0.2", "dump Canvas/View",
                "toggle Toggle on", "click TxtBtn2YKDL", "wait 0.5", Top);
            Assert.Contains(NoConsent, GameRun.Part(t, "dump", 0));
            Assert.Contains("lgTxt148 Text=\"游客\"", GameRun.Part(t, "dump"));
            // A fresh Play on the same run shows GameCreatWnd(Clone) again, so the guest session
            // was not kept for the next start.
            Assert.Contains("GameCreatWnd(Clone)", GameRun.Part(run.Play("wait 1", "dump Canvas/View"), "dump"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void GuestLogsInFromYKDLWndAndTheGameReloadsAsThatPlayer()
    {
        using (var run = InWeChat())
        {
            // As a guest, the bank menu opens YKDLWnd; after it is closed, HandBtn opens it again
            // and its BtnWXDL signs in. Once signed in, HandBtn opens LogOutWnd instead, which the
            // last dump checks.
            string t = run.Play("wait 1", "click TxtBtn2YKDL", "wait 0.5", "click game-bottom-btn3", "click game-menu-bank",
                "wait 0.2", "dump YKDLWnd(Clone)", "click YKDLWnd(Clone)/CloseBtn", "click HandBtn",
                "click YKDLWnd(Clone)/BtnWXDL", "wait 2.5", "dump Canvas", "click HandBtn", "wait 0.2", "dump Canvas/View");
            // The match includes the newline and two-space indents of the dump, so the tip must be
            // directly followed by the BtnWXDL button and then Btn2YKDL.
            Assert.Contains("TxtTips Text=\"游客的钻石无法提现，请登录微信\"\n  BtnWXDL Button\n  Btn2YKDL", GameRun.Part(t, "dump", 0));
            // Reloaded as 玩家1 with the guest's newer local save; the offline window has closed itself.
            string after = GameRun.Part(t, "dump", 1);
            Assert.Contains("lgTxt148 Text=\"玩家1\"", after);
            Assert.Contains("TxtCoin Text=\"9.90k\"", after);
            Assert.Contains("OffLineWnd(Clone) [offscreen]", after);
            Assert.Contains("LogOutWnd(Clone)", GameRun.Part(t, "dump"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void TheNewerCopyWinsTheDayResetsAndTheOldFormatLoads()
    {
        using (var run = InWeChat())
        {
            // The first login writes a local save, which the server copies seeded afterwards are
            // compared against.
            run.Play("wait 1", "click BtnWXDL", "wait 1.5");
            // An old-format server copy (no byTimes) from yesterday: the local file is newer.
            ServerSave(run, 55555, DateTime.Now.AddDays(-1), ",\"LuckyRoll\":\"0\"");
            // The server copy dated yesterday is older than the local file, so the local 10.0k
            // coins load rather than 55.5k.
            Assert.Contains("TxtCoin Text=\"10.0k\"", Coins(run));
            // Without the local file the server copy loads; it is from another day, so the spins reset.
            File.Delete(Path.Combine(run.DataDir, "playerData.json"));
            string t = run.Play("wait 1.5", Top, "click game-menu-lucky", "wait 0.2", "dump DialWnd(Clone)");
            // With playerData.json deleted, the server's 55555 coins load. Because that copy is
            // from another day, the lucky dial shows all 3 of 3 spins again.
            Assert.Contains("TxtCoin Text=\"55.5k\"", GameRun.Part(t, "dump", 0));
            Assert.Contains("TxtluckyNum Text=\"剩余次数（3/3）\"", GameRun.Part(t, "dump"));
            // Dated one hour ahead, this server copy is newer than the local file the previous
            // Play wrote, so its 77777 coins ("77.7k") win.
            ServerSave(run, 77777, DateTime.Now.AddHours(1), ",\"byTimes\":\"0,0,0\"");
            Assert.Contains("TxtCoin Text=\"77.7k\"", Coins(run));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void LocalAndServerSavesReadBackTheSame()
    {
        using (var run = InWeChat())
        {
            const string grid = "dump DownArea";
            // By the end of this Play, the server already holds Glod 9900, as the next assertion
            // shows.
            string t = run.Play("wait 1", "click BtnWXDL", "wait 1", "click game-bottom-btn3", "wait 31", Top, grid);
            Assert.Contains("TxtCoin Text=\"9.90k\"", t);
            Assert.Contains("\"Glod\":{\"val\":\"9900\"", MoneyJobs.Post(run, "getallitem", "code=test-user"));
            // The grid dumped on the next start from the local file must match the one just seen;
            // after the file is deleted, the grid loaded from the server copy must match as well.
            Assert.Equal(GameRun.Part(t, "dump"), Coins(run, grid));
            File.Delete(Path.Combine(run.DataDir, "playerData.json"));
            Assert.Equal(GameRun.Part(t, "dump"), Coins(run, grid));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void TheInviteCardIsCapturedSharedAndCounted()
    {
        using (var run = InWeChat())
        {
            const string task = "dump Task3";
            // The task counter is read before and after one share. ShareBtn captures the invite
            // card (dump Shara), and WXBtn shares it.
            string t = run.Play("wait 1", "click BtnWXDL", "wait 1.5", "click game-menu-task", "wait 0.2", task,
                "click TaskWnd(Clone)/CloseBtn", "click game-menu-invite", "wait 0.3", "click ShareBtn", "wait 1",
                "dump Shara", "click WXBtn", "wait 0.2", "click MaskBG", "wait 0.5",
                "click RedEnvelopeWnd(Clone)/CloseBtn", "click game-menu-task", "wait 0.2", task);
            Assert.Contains("BackGroundTxt Text=\"0/1\"", GameRun.Part(t, "dump", 0));
            Assert.Contains("NameTxt Text=\"玩家1\"", GameRun.Part(t, "dump Shara"));
            // Capturing the card writes lastss.png into the run's data directory.
            Assert.True(File.Exists(Path.Combine(run.DataDir, "lastss.png")));
            // One share counts once.
            Assert.Contains("BackGroundTxt Text=\"1/1\"", GameRun.Part(t, "dump"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void AgreementAndPrivacyTextsComeFromTheServer()
    {
        using (var run = InWeChat())
        {
            string t = run.Play("wait 1", "click BtnYHXY", "wait 0.3", "dump PlaneTxtWnd(Clone)",
                "click PlaneTxtWnd(Clone)/CloseBtn", "click BtnYSZC", "wait 0.3", "dump PlaneTxtWnd(Clone)");
            // The title and the start of the body must come from the server for each window; the
            // first dump is the agreement and the last is the privacy policy.
            Assert.Contains("TxtTopBG Text=\"用户协议\"\n  Txt Text=\"用户协议：", GameRun.Part(t, "dump", 0));
            Assert.Contains("TxtTopBG Text=\"隐私政策\"\n  Txt Text=\"隐私政策：", GameRun.Part(t, "dump"));
        }
    }

    [Fact]
    public void LogoutReturnsToTheLoginWindowAndForgetsTheCode()
    {
        using (var run = InWeChat())
        {
            // Closing LogOutWnd first only moves it offscreen (dump 0). Its Btn then logs out, and
            // the later dump shows GameCreatWnd.
            string t = run.Play("wait 1", "click BtnWXDL", "wait 1.5", "click HandBtn", "wait 0.2", "click LogOutWnd(Clone)/CloseBtn",
                "wait 0.2", "dump Canvas", "click HandBtn", "click LogOutWnd(Clone)/Btn", "wait 1.5", "dump Canvas");
            Assert.Contains("LogOutWnd(Clone) [offscreen]", GameRun.Part(t, "dump", 0));
            Assert.Contains("GameCreatWnd(Clone)", GameRun.Part(t, "dump"));
            // A new Play still shows GameCreatWnd, so the saved code was forgotten and no
            // automatic login happens.
            Assert.Contains("GameCreatWnd(Clone)", GameRun.Part(run.Play("wait 1.5", "dump Canvas/View"), "dump"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void AReadyVideoPaysAndANotReadyOneLoadsTheNext()
    {
        // Runs without the server and without WeChat; this test checks no errors.
        using (var run = new GameRun())
        {
            const string w = "dump TimeSpeedWnd(Clone)";
            // SpeedShootBtn is pressed three times. The first press pays, so the timer reads
            // 00:04:5x. The second finds no ready video, shows the tip and leaves the timer
            // unchanged. The third pays again, raising it to 00:09:5x. Only the minutes and tens
            // of seconds are matched because the timer keeps ticking.
            string t = run.Play("wait 0.5", "click BtnSpeed", "wait 0.2", "click SpeedShootBtn", "wait 0.2", w,
                "click SpeedShootBtn", "dump TipsWnd(Clone)", "wait 0.2", w, "click SpeedShootBtn", "wait 0.2", w);
            Assert.Contains("TimeTxt Text=\"00:04:5", GameRun.Part(t, w, 0));
            Assert.Contains("广告还没准备好，请稍后再试", GameRun.Part(t, "dump TipsWnd"));
            Assert.Contains("TimeTxt Text=\"00:04:5", GameRun.Part(t, w, 1));
            Assert.Contains("TimeTxt Text=\"00:09:5", GameRun.Part(t, w, 2));
        }
    }

    [Fact]
    public void TheBannerLiftsTheBottomArea()
    {
        using (var run = new GameRun())
        {
            // The bin is at 980,150 in the view; the banner (180 px) raises it with DownArea.
            string t = run.Play("wait 0.5", "drag Fighter(Clone) 980,150", "wait 0.2", "dump Canvas/View",
                "drag Fighter(Clone) 980,330", "wait 0.2", "dump Canvas/View");
            // A drag to 980,150 misses the bin, because the 180 px banner has lifted it to 150 +
            // 180 = 330, where the second drag opens DeleteWnd.
            Assert.DoesNotContain("DeleteWnd", GameRun.Part(t, "dump", 0));
            Assert.Contains("DeleteWnd(Clone)", GameRun.Part(t, "dump"));
        }
    }
}
