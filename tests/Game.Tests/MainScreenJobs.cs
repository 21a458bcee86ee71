using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Start, main screen, popups, red dots, tips, settings, language, played through the start program.
public class MainScreenJobs
{
    [Fact]
    public void BootsToTheMainScreen()
    {
        using (var run = new GameRun(withServer: true))
        {
            // Outside WeChat: the main screen, and the offline window that closes itself (no income yet).
            string dump = GameRun.Part(run.Play("wait 1", "dump"), "dump");
            Assert.Contains("MainWnd(Clone)", dump);
            Assert.Contains("OffLineWnd(Clone) [offscreen]", dump);
            Assert.Contains("TxtCoin Text=\"10.0k\"", dump);
            Assert.Contains("RankTxt Text=\"新兵Ⅰ\"", dump);
            Assert.Contains("dmdBGBtn Button=disabled", dump);
            Assert.DoesNotContain("Exception", run.Errors);

            // In WeChat: the login window; after the login the diamond button is on, as the status check set isBeVersion.
            run.Env["DK_WECHAT"] = "1";
            string t = run.Play("wait 1", "dump Canvas/View", "click BtnWXDL", "wait 1.5", "dump Canvas/View");
            Assert.Contains("GameCreatWnd(Clone)", GameRun.Part(t, "dump", 0));
            dump = GameRun.Part(t, "dump");
            Assert.Contains("lgTxt148 Text=\"玩家1\"", dump);
            Assert.Contains("dmdBGBtn Button", dump);
            Assert.DoesNotContain("dmdBGBtn Button=disabled", dump);

            // The saved usercode loads the player without the login window.
            dump = GameRun.Part(run.Play("wait 1.5", "dump Canvas/View"), "dump");
            Assert.DoesNotContain("GameCreatWnd", dump);
            Assert.Contains("lgTxt148 Text=\"玩家1\"", dump);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void HudFollowsTheBalancesAndTheMenuOpensEachWindow()
    {
        using (var run = new GameRun())
        {
            string[] buttons = { "game-menu-top", "game-menu-setting", "game-menu-sign", "game-menu-lucky", "game-menu-task",
                "game-menu-bank", "game-menu-invite", "ChallengeBtn", "RankBtn", "BtnSpeed", "ShopBtn", "BG2Btn", "HandBtn", "game-menu" };
            string t = run.Play(new[] { "wait 0.5", "dump", "click game-bottom-btn3", "wait 0.3", "dump", "click dmdBGBtn" }
                .Concat(buttons.Select(b => "click " + b)).Concat(new[] { "wait 0.2", "dump Canvas/View" }).ToArray());
            string before = GameRun.Part(t, "dump", 0), after = GameRun.Part(t, "dump", 1);
            Assert.Contains("macheCoinTxt Text=\"100\"", before);
            Assert.Contains("MnyTxt Text=\"可提现0.00元\"", before);
            // A buy takes 100 coins; the price goes up unless the 1-in-14 free upgrade came instead.
            Assert.Contains("TxtCoin Text=\"9.90k\"", after);
            Assert.True(after.Contains("macheCoinTxt Text=\"104\"") || after.Contains("FreeUpWnd(Clone)"));
            Assert.Contains("error: dmdBGBtn is not interactable", t);
            string view = GameRun.Part(t, "dump");
            foreach (string w in new[] { "MusicSetWnd", "SignWnd", "DialWnd", "TaskWnd", "WithdrawaWnd", "RedEnvelopeWnd",
                "ChallengeOpenWnd", "ShengYaWnd", "TimeSpeedWnd", "ShopWnd", "AutomaticWnd", "LogOutWnd" })
                Assert.Contains("  " + w + "(Clone)\n", view);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void PopupsPauseTheBattleUntilTheLastCloses()
    {
        using (var run = new GameRun())
        {
            // The challenge button clears its badge; the 0.5 s badge timer runs on game time, so it stays off while
            // the popups hold time at 0 (also after the top one of two closes) and comes back once the last closes.
            string t = run.Play("wait 0.5", "click ChallengeBtn", "click game-menu-setting", "wait 1", "dump ChallengeBtn",
                "click MusicSetWnd(Clone)/CloseBtn", "wait 1", "dump ChallengeBtn", "click ChallengeOpenWnd(Clone)/CloseBtn",
                "wait 1", "dump Canvas/View");
            Assert.DoesNotContain("RedDot", GameRun.Part(t, "dump", 0));
            Assert.DoesNotContain("RedDot", GameRun.Part(t, "dump", 1));
            string view = GameRun.Part(t, "dump");
            Assert.Contains("ChallengeBtn Button\n            RedDot", view);
            Assert.DoesNotContain("  ChallengeOpenWnd", view);
        }
    }

    [Fact]
    public void SignBadgeShowsUntilTodayIsSigned()
    {
        using (var run = new GameRun())
        {
            string t = run.Play("wait 0.5", "dump MainWnd(Clone)/MainPanel", "click game-menu-sign", "click SignWnd(Clone)/lgTxt113",
                "click SignWnd(Clone)/lgTxt113", "click SignWnd(Clone)/CloseBtn", "wait 1", "dump MainWnd(Clone)/MainPanel");
            string before = GameRun.Part(t, "dump", 0), after = GameRun.Part(t, "dump");
            Assert.Contains("game-menu-sign Button\n      RedDot", before);
            Assert.Contains("ChallengeBtn Button\n        RedDot", before);
            // A guest never sees the task badge; rank 1 with no experience has no rank badge.
            Assert.DoesNotContain("game-menu-task Button\n      RedDot", before);
            Assert.DoesNotContain("RankBtn Button\n        RedDot", before);
            Assert.DoesNotContain("game-menu-sign Button\n      RedDot", after);
            // The second sign-in the same day pays nothing.
            Assert.Contains("dmdCoinTxt Text=\"20\"", after);
        }
    }

    [Fact]
    public void TipShowsItsTextThenHides()
    {
        using (var run = new GameRun(withServer: true))
        {
            run.Env["DK_WECHAT"] = "1";
            // Without consent the guest button only tips; the tip shows for 0.3 s, then moves off-screen.
            string t = run.Play("wait 1", "toggle Toggle off", "click TxtBtn2YKDL", "wait 0.1", "dump Canvas/View", "wait 0.1",
                "dump Canvas/View", "wait 0.6", "dump Canvas");
            Assert.Contains("TipsWnd(Clone)\n", GameRun.Part(t, "dump", 0) + GameRun.Part(t, "dump", 1));
            string d = GameRun.Part(t, "dump");
            Assert.Contains("TipsWnd(Clone) [offscreen]\n      TipsTxt Text=\"请先阅读并同意用户协议和隐私政策\"", d);
            Assert.Contains("GameCreatWnd(Clone)", d);
        }
    }

    [Fact]
    public void SoundAndVibrationSwitchAndSurviveARestart()
    {
        using (var run = new GameRun())
        {
            string t = run.Play("wait 0.3", "click game-menu-setting", "dump MusicSetWnd(Clone)", "click ImgVibration",
                "click ImgSound", "click ImgSound", "click ImgSound", "click MusicSetWnd(Clone)/CloseBtn");
            Assert.Contains("ImgVibration Image=window-setting-vibration1", GameRun.Part(t, "dump"));
            Assert.Contains("ImgSound Image=window-setting-sound1", GameRun.Part(t, "dump"));
            string d = GameRun.Part(run.Play("wait 0.3", "click game-menu-setting", "dump MusicSetWnd(Clone)"), "dump");
            Assert.Contains("ImgVibration Image=window-setting-vibration2", d);
            Assert.Contains("ImgSound Image=window-setting-sound2", d);
        }
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        foreach (var lg in new[] { new[] { "Chinese", "直接领取", "游客", "新兵Ⅰ", "剩余次数（3/3）", "总火力：5", "WithdrawaWnd" },
                                   new[] { "English", "Just claim", "Guest", "Recruit Ⅰ", "Spins left（3/3）", "Total firepower: 5", "GoldExchangeWnd" } })
            using (var run = new GameRun())
            {
                run.Env["GAME_LANGUAGE"] = lg[0];
                string d = GameRun.Part(run.Play("wait 0.7", "click game-menu-lucky", "click RankBtn", "click game-menu-bank", "wait 0.1", "dump"), "dump");
                Assert.Contains("lgTxt113 Text=\"" + lg[1] + "\"", d);
                Assert.Contains("lgTxt148 Text=\"" + lg[2] + "\"", d);
                Assert.Contains("RankTxt Text=\"" + lg[3] + "\"", d);
                Assert.Contains("TxtluckyNum Text=\"" + lg[4] + "\"", d);
                Assert.Contains("FireAllTxt Text=\"" + lg[5] + "\"", d);
                Assert.Contains("  " + lg[6] + "(Clone)\n", d);
                // The China-only money parts (cash label, invite, red envelope) are shrunk away outside the Chinese build.
                var hidden = Regex.Matches(d, "\n *(?:GetMnyBG Button|game-menu-invite Button|HomeRedNode)( \\[scale 0\\])?(?=\n)").Select(m => m.Groups[1].Success);
                Assert.Equal(Enumerable.Repeat(lg[0] == "English", 3), hidden);
            }
    }
}
