/*
 * Drives the save system's load path for login and the network replies around it. Each load
 * deletes the save file, may write an encrypted local copy, and passes a built server reply to
 * CreatGameData. It then reads the coins of the resulting game data, so the winning copy shows as
 * 1, 2, 5 or 10000. Copies differ by coins and by the save time written at the head of TimeData.
 * The error test swaps the reply body served at a local url before each login, read or save call,
 * then waits for the tips text that reply produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Under login, load and save: which save copy wins, the daily reset, the old format from the server, the error replies.
[Collection("game")]
public class AccountRules
{
    static DataSavaSys Saves => MonoSingleton<DataSavaSys>.Instance;
    static NetSys Net => MonoSingleton<NetSys>.Instance;
    static WindowSys Wnds => SingLeton<WindowSys>.Instance;

    /// <summary>
    /// Sets up the window system on a new Canvas the first time, and opens an empty tips window if
    /// none exists, so the text lookup always has a TipsWnd to read.
    /// </summary>
    static string Tip()
    {
        if (Wnds._allWnds == null) Wnds.Init(new GameObject("Canvas").transform);
        if (Wnds.GetWnd<TipsWnd>() == null) Wnds.OpenTips("");
        return Wnds.GetWnd<TipsWnd>().GetControl<Text>("TipsTxt").text;
    }

    /// <summary>
    /// LuckyRoll 1 and byTimes[2] = 6 differ from a fresh PlayerData, so a daily reset on load is
    /// visible in the data. The save time goes first in TimeData, followed by empty '@'-separated
    /// parts.
    /// </summary>
    static PlayerData Copy(int glod, DateTime saved)
    {
        PlayerData d = new PlayerData();
        d.Glod = glod;
        d.LuckyRoll = 1;
        d.byTimes[2] = 6;
        d.TimeData = saved + "@_@_@_@_@";
        return d;
    }

    // The getallitem reply ({field: {val, time}}) holding this copy; the old format has no byTimes.
    static string Reply(PlayerData d, bool old = false)
    {
        // Round-trips the JSON-ready copy through LitJson into string pairs, so each field becomes
        // a {val, time} entry with an empty time.
        var reply = new Dictionary<string, NetData>();
        foreach (var kv in JsonMapper.ToObject<Dictionary<string, string>>(JsonMapper.ToJson(DataAndJson.Data2Json(d))))
            if (!old || kv.Key != "byTimes") reply[kv.Key] = new NetData { val = kv.Value, time = "" };
        return JsonMapper.ToJson(reply);
    }

    // Loads with this local file (null: none) and server reply (null: a guest); the coins of the copy chosen.
    static int Load(PlayerData local, string reply)
    {
        // The file is deleted first so a case without a local copy really has none; writing uses
        // the same encryption the save system reads.
        File.Delete(Saves._Path);
        if (local != null) File.WriteAllText(Saves._Path, DKCommonUtils.Encrypt(JsonMapper.ToJson(DataAndJson.Data2Json(local))));
        // A null reply is passed as "no server data" (a guest); "{}" is a reply that holds no
        // fields.
        Saves.CreatGameData(reply != null, reply);
        Saves.StopSave();
        return (int)SingLeton<MainData>.Instance.GameData.Glod;
    }

    [Fact]
    public void TheNewerCopyWinsATieKeepsTheLocalOneAndANewDayResets()
    {
        DateTime now = DateTime.Now, before = now.AddSeconds(-2);
        // The local copy is 2 s newer, so it wins (1 coin), and because it is from today its
        // LuckyRoll of 1 stays.
        Assert.Equal(1, Load(Copy(1, now), Reply(Copy(2, before))));
        Assert.Equal(1, SingLeton<MainData>.Instance.GameData.LuckyRoll);
        Assert.Equal(2, Load(Copy(1, before), Reply(Copy(2, now))));
        Assert.Equal(1, Load(Copy(1, now), Reply(Copy(2, now))));
        // Neither an empty reply nor a guest load replaces the local copy, even when that copy is
        // older than now.
        Assert.Equal(1, Load(Copy(1, before), "{}"));
        Assert.Equal(1, Load(Copy(1, before), null));
        // No local file: the server copy, even an old one in the old format; from another day, its spins reset.
        Assert.Equal(5, Load(null, Reply(Copy(5, now.AddDays(-1)), old: true)));
        // The server copy was saved a day earlier, so its spins reset to 3 and byTimes returns to
        // the fresh defaults, though the old-format reply had no byTimes at all.
        Assert.Equal(3, SingLeton<MainData>.Instance.GameData.LuckyRoll);
        Assert.Equal(new PlayerData().byTimes, SingLeton<MainData>.Instance.GameData.byTimes);
        // With no file and an empty reply, a fresh PlayerData is used, which starts at 10000
        // coins.
        Assert.Equal(10000, Load(null, "{}"));
        File.Delete(Saves._Path);
        SingLeton<MainData>.Instance.GameData = new PlayerData();
    }

    /// <summary>
    /// Clears the tips text before the call, then polls up to 150 times, one frame and 20 ms each,
    /// until any text appears, so slow replies still get roughly three seconds.
    /// </summary>
    static void TipAfter(Action call, string tip)
    {
        Tip();
        Wnds.OpenTips("");
        call();
        for (int i = 0; i < 150 && Tip() == ""; i++)
        {
            GameFixture.Frames(1);
            System.Threading.Thread.Sleep(20);
        }
        Assert.Equal(tip, Tip());
    }

    [Fact]
    public void ServerErrorRepliesShowTipsAndLoadNothing()
    {
        // body is read by the answer lambda on every request, so changing it between calls changes
        // what the next request receives.
        string url, body = "", failed = null;
        using (GameRun.Answer(() => body, out url))
        {
            Environment.SetEnvironmentVariable("DK_SERVER_URL", url);
            Net.code = "rules-account";
            // Kept by reference: after all the failed replies, the game data must still be this
            // same object, not a replaced or reloaded one.
            PlayerData kept = SingLeton<MainData>.Instance.GameData = new PlayerData();
            foreach (var c in new (string, Action, string)[] {
                ("{\"error\":\"code2sessionfail\"}", Net.Login, "无效授权！"), ("{\"error\":\"dberror\"}", Net.Login, "数据错误！"),
                ("", Net.Login, "网络无效响应！"), ("{\"error\":\"illegal\"}", Net.ReadData, "非法请求！"),
                ("{\"error\":\"dberror\"}", Net.ReadData, "数据错误！"), ("{\"error\":\"dataerror\"}", () => Net.SaveData("{}"), "传入的数据错误") })
            {
                body = c.Item1;
                TipAfter(c.Item2, c.Item3);
            }
            Assert.Null(Net.userInfo);
            Assert.Same(kept, SingLeton<MainData>.Instance.GameData);
        }
        // No server: the WeChat login is told it failed.
        DKWeChatListener.WeChatLoginHandler h = (ok, msg) => failed = msg;
        DKWeChatListener.WeChatLoginEvent += h;
        TipAfter(Net.Login, "网络请求出现错误！");
        DKWeChatListener.WeChatLoginEvent -= h;
        Assert.Equal("网络请求出现错误！", failed);
        Net.ClearNetInfo();
    }
}
