/*
 * Tests of the main-screen and language rules that call the game's singletons in-process instead
 * of playing a script. They share the "game" xUnit collection, so they do not run in parallel with
 * other tests in that collection. Most of them save the global they change (server variable,
 * player data, login, time scale, language) and put it back afterwards. GameFixture.Frames
 * advances the game frame by frame. Where a reply comes from a server, the tests also sleep in
 * real time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the main screen and the language rest on: the status check, the red-dot conditions, the loading panel,
// the side menu, the text table.
[Collection("game")]
public class MainScreenRules
{
    [Fact]
    public void StatusCheckSetsBeVersionAndPicksTheLoginWindow()
    {
        // The process-wide server variable is pointed at this run's server and restored after
        // polling, so other tests see the old value.
        string url = Environment.GetEnvironmentVariable("DK_SERVER_URL");
        using (var run = new GameRun(withServer: true))
        {
            Environment.SetEnvironmentVariable("DK_SERVER_URL", run.Env["DK_SERVER_URL"]);
            NetSys net = MonoSingleton<NetSys>.Instance;
            // Cleared first, so the loop can only end once a reply from this run has set it.
            net.isBeVersion = false;
            string picked = null;
            // The call without callbacks must not fail. The second call supplies both branches,
            // and the assertion expects only the first to fire.
            net.NetStatus();
            net.NetStatus(() => picked = "GameCreatWnd", () => picked = "MainWnd");
            // At most 300 rounds of one frame plus 10 ms, which is about three seconds of real
            // sleep. The loop stops as soon as a branch was picked and the flag is set.
            for (int i = 0; i < 300 && (picked == null || !net.isBeVersion); i++)
            {
                GameFixture.Frames(1);
                Thread.Sleep(10);
            }
            Environment.SetEnvironmentVariable("DK_SERVER_URL", url);
            // The assertions come after the loop, so a timeout fails here instead of hanging.
            Assert.True(net.isBeVersion);
            Assert.Equal("GameCreatWnd", picked);
        }
    }

    [Fact]
    public void BadgesFollowTheirConditions()
    {
        // The player data and login are restored in finally, so later tests in the collection see
        // them unchanged.
        PlayerData saved = MainData.Instance.GameData;
        NetUserInfo user = NetSys.Instance.userInfo;
        try
        {
            PlayerData d = new PlayerData();
            MainData.Instance.GameData = d;
            MailManager m = MailManager.Instance;
            RedTest red = MonoSingleton<RedTest>.Instance;

            // A new guest: not signed today, challenge level 1 open; a done task shows nothing to a guest.
            NetSys.Instance.userInfo = null;
            // The first task is marked done, yet with no login the task dot must stay off.
            d.taskProgress[0] = 1;
            // Each block reruns RedDotEvent before reading the flags, so the flags reflect the
            // state just set.
            red.RedDotEvent(null);
            Assert.Equal(new[] { true, true, false, false },
                new[] { m.IsSignRedDot(), m.IsChanllengeRedDot(), m.IsTaskRedDot(), m.IsUpRankRedDot() });

            // Signed today, challenge past the top mecha, logged in with a done task, experience for the next rank.
            DataSys.SaveStr(Sign.SignDataPrefs, DateTime.Now.ToString());
            // A challenge past the highest mecha turns the challenge dot off.
            d.ChallengeProgress = (int)d.MaxLevel + 1;
            NetSys.Instance.userInfo = new NetUserInfo();
            // Exactly the required experience turns the rank dot on; one less turns it off, so the
            // threshold is inclusive.
            d.Exp = DataSys.ExpToUpLevel();
            red.RedDotEvent(null);
            Assert.Equal(new[] { false, false, true, true },
                new[] { m.IsSignRedDot(), m.IsChanllengeRedDot(), m.IsTaskRedDot(), m.IsUpRankRedDot() });

            // Signed yesterday; one short of the rank; no task done; then all six claimed with the box still shut.
            DataSys.SaveStr(Sign.SignDataPrefs, DateTime.Now.AddDays(-1).ToString());
            d.Exp = DataSys.ExpToUpLevel() - 1;
            d.taskProgress[0] = 0;
            red.RedDotEvent(null);
            Assert.Equal(new[] { true, false, false }, new[] { m.IsSignRedDot(), m.IsTaskRedDot(), m.IsUpRankRedDot() });
            // -1 marks a task as claimed. With all six claimed and the box not yet opened, the
            // task dot stays on.
            for (int i = 0; i < 6; i++) d.taskProgress[i] = -1;
            red.RedDotEvent(null);
            Assert.True(m.IsTaskRedDot());
        }
        finally
        {
            MainData.Instance.GameData = saved;
            NetSys.Instance.userInfo = user;
        }
    }

    [Fact]
    public void LoadingPanelClosesAfterThreeSecondsEvenWhilePaused()
    {
        // Reuses a Canvas if one exists, and destroys only one it made itself.
        GameObject canvas = GameObject.Find("Canvas");
        bool made = canvas == null;
        if (made) canvas = new GameObject("Canvas");
        float scale = Time.timeScale;
        // A time scale of 0 freezes scaled timers, so the timed close must run on unscaled time.
        Time.timeScale = 0;
        try
        {
            GameControl gc = MonoSingleton<GameControl>.Instance;
            gc.OpenNetLoading();
            // The panel is still open after 57 frames and gone after 62, which brackets the timed
            // close.
            GameFixture.Frames(57);
            GameObject panel = GameObject.Find("NetLoadPanel(Clone)");
            Assert.NotNull(panel);
            Assert.Equal("加载中", panel.transform.Find("LoadingTxt").GetComponent<Text>().text);
            GameFixture.Frames(5);
            Assert.True(GameObject.Find("NetLoadPanel(Clone)") == null);
            // Closed early by the caller.
            gc.OpenNetLoading();
            GameFixture.Frames(2);
            gc.CloseNetLoading(null);
            GameFixture.Frames(1);
            Assert.True(GameObject.Find("NetLoadPanel(Clone)") == null);
        }
        finally
        {
            Time.timeScale = scale;
            if (made) UnityEngine.Object.Destroy(canvas);
        }
    }

    [Fact]
    public void SideMenuSlidesBetweenTheSameTwoPlaces()
    {
        // MainWnd's own slide (private) on its panel path, shown, hidden and shown again.
        MainWnd wnd = new MainWnd();
        // Builds the path MainWnd(Clone)/MainPanel/RightArea that the slide looks up, then sets
        // SelfTransform through reflection.
        Transform root = new GameObject("MainWnd(Clone)").transform, menu = new GameObject("RightArea").transform;
        new GameObject("MainPanel").transform.SetParent(root, false);
        menu.SetParent(root.Find("MainPanel"), false);
        typeof(BaseWnd).GetProperty("SelfTransform").SetValue(wnd, root);
        // The private method is fetched by name, so renaming it or changing its parameters breaks
        // the Invoke.
        MethodInfo slide = typeof(MainWnd).GetMethod("AniSideEdge", BindingFlags.NonPublic | BindingFlags.Instance);
        // Show, hide, show, with 8 frames each to settle. Equal first and third positions (570)
        // mean the menu returns to the same place instead of drifting.
        float[] xs = new[] { true, false, true }.Select(show =>
        {
            slide.Invoke(wnd, new object[] { show });
            GameFixture.Frames(8);
            return menu.localPosition.x;
        }).ToArray();
        // Destroyed before the assertion, so a failure does not leave the objects in the scene.
        UnityEngine.Object.Destroy(root.gameObject);
        Assert.Equal(new[] { 570f, 1077f, 570f }, xs);
    }

    [Fact]
    public void EveryTextTheCodeUsesExistsInBothLanguages()
    {
        // 15 ids (1–15), plus 17 (30–46), plus 14 listed, for 46 ids in all.
        int[] ids = Enumerable.Range(1, 15).Concat(Enumerable.Range(30, 17))
            .Concat(new[] { 69, 113, 114, 123, 147, 148, 157, 159, 169, 170, 171, 172, 176, 177 }).ToArray();
        try
        {
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", "English");
            // The language comes from the variable, and the return value is expected false for
            // English and true for Chinese.
            Assert.False(LanguageSys.CheckAndSetUserLanguageBool());
            string[] en = ids.Select(LanguageSys.GetLanguage).ToArray();
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Chinese");
            Assert.True(LanguageSys.CheckAndSetUserLanguageBool());
            string[] zh = ids.Select(LanguageSys.GetLanguage).ToArray();
            for (int i = 0; i < ids.Length; i++)
            {
                // English must be non-blank and below U+2E80, where the CJK blocks begin. Chinese
                // needs at least one character from U+4E00 (CJK Unified Ideographs) on.
                Assert.True(en[i].Trim().Length > 0 && en[i].All(c => c < 0x2E80), "English " + ids[i] + ": " + en[i]);
                Assert.True(zh[i].Any(c => c >= 0x4E00), "Chinese " + ids[i] + ": " + zh[i]);
            }
        }
        finally
        {
            // Leaves the language on Chinese for the tests that follow.
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Chinese");
            LanguageSys.CheckAndSetUserLanguageBool();
        }
    }
}
