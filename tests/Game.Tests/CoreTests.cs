/*
 * Tests the save, time-slot, timer and event rules in-process against the game's static
 * singletons. GameFixture prepares a temporary data folder, the environment and the game's data
 * and timers once for the "game" collection. Each test then sets MainData.GameData and steps the
 * game with GameFixture.Frames. The tests share that state and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Numerics;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// In-process rule tests share the game's static state: one collection, run one at a time.
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<GameFixture> { }

public class GameFixture
{
    /// <summary>
    /// The "N" format gives 32 hex digits without dashes, so each fixture gets its own folder.
    /// </summary>
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));

    public GameFixture()
    {
        Directory.CreateDirectory(DataDir);
        // GameRun passes these same variables to the start program; here they are set ahead of
        // InitData so they are in place whenever it runs.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Chinese");
        SingLeton<MainData>.Instance.InitData();
        Timer.Init();
    }

    /// <summary>
    /// Each frame advances the game by dt, so Frames(10) at the default 0.05 s is 0.5 s of game
    /// time.
    /// </summary>
    public static void Frames(int n, float dt = 0.05f)
    {
        for (int i = 0; i < n; i++) Player.Frame(dt);
    }
}

[Collection("game")]
public class SaveTests
{
    /// <summary>
    /// Exp needs BigInteger here because its 30 digits are far past the long range. The name is not
    /// ASCII, and TimeData holds five '@'-separated slots.
    /// </summary>
    static PlayerData Sample()
    {
        PlayerData d = new PlayerData();
        d.Level = 7;
        d.Exp = BigInteger.Parse("123456789012345678901234567890");
        d.Glod = 98765;
        d.MaxLevel = 12;
        d.PlayerName = "玩家 one";
        d.areaDates[3].Level = 5;
        d.taskProgress[2] = 9;
        d.byTimes[4] = 3;
        d.ShootDmd = 2.5f;
        d.TimeData = "2026/1/2 3:04:05@_@_@_@_@";
        d.Dic_PPrefsInt["SignNum"] = 4;
        return d;
    }

    /// <summary>
    /// The JSON comparison covers the saved form. Exp, one area level and byTimes[4] are also
    /// checked directly on the loaded object.
    /// </summary>
    static void Same(PlayerData a, PlayerData b)
    {
        Assert.Equal(JsonMapper.ToJson(DataAndJson.Data2Json(a)), JsonMapper.ToJson(DataAndJson.Data2Json(b)));
        Assert.Equal(a.Exp, b.Exp);
        Assert.Equal(a.areaDates[3].Level, b.areaDates[3].Level);
        Assert.Equal(3, b.byTimes[4]);
    }

    [Fact]
    public void LocalFileIsEncryptedAndReadsBack()
    {
        SingLeton<MainData>.Instance.GameData = Sample();
        string path = MonoSingleton<DataSavaSys>.Instance._Path;
        new LocalSave().Save(path);
        // Two frames run before the file is read, giving any frame-driven part of the save time to
        // finish.
        GameFixture.Frames(2);
        string text = File.ReadAllText(path);
        // A field name in the file would mean it was written as plain JSON.
        Assert.DoesNotContain("MaxLevel", text);
        DateTime t;
        Same(Sample(), MonoSingleton<DataSavaSys>.Instance.ReadLoadData(out t));
    }

    [Fact]
    public void OldFormatKeepsDefaultsForNewFields()
    {
        PlayerStrData s = DataAndJson.Data2Json(Sample());
        // Dropping the byTimes entry imitates a save written before that field existed.
        string old = JsonMapper.ToJson(s).Replace("\"byTimes\":\"" + s.byTimes + "\",", "");
        File.WriteAllText(MonoSingleton<DataSavaSys>.Instance._Path, DKCommonUtils.Encrypt(old));
        DateTime t;
        PlayerData d = MonoSingleton<DataSavaSys>.Instance.ReadLoadData(out t);
        Assert.Equal(98765, (int)d.Glod);
        Assert.Equal(new PlayerData().byTimes, d.byTimes);
    }

    [Fact]
    public void ServerKeepsEachFieldAndTheSaveComesBack()
    {
        using (var run = new GameRun(withServer: true))
        {
            Environment.SetEnvironmentVariable("DK_SERVER_URL", run.Env["DK_SERVER_URL"]);
            MonoSingleton<NetSys>.Instance.code = "rules";
            SingLeton<MainData>.Instance.GameData = Sample();
            new TimeSave().Save(null);
            string reply = "";
            using (var http = new HttpClient())
            {
                // This polls at most 100 times, each after one frame and a 20 ms pause, until the
                // server's reply carries the saved fields.
                for (int i = 0; i < 100 && !reply.Contains("MaxLevel"); i++)
                {
                    GameFixture.Frames(1);
                    System.Threading.Thread.Sleep(20);
                    reply = http.PostAsync(run.Env["DK_SERVER_URL"] + "getallitem",
                        new FormUrlEncodedContent(new Dictionary<string, string> { ["code"] = "rules" })).Result.Content.ReadAsStringAsync().Result;
                }
            }
            Assert.Contains("\"val\"", reply);
            DateTime t;
            Same(Sample(), MonoSingleton<DataSavaSys>.Instance.ReadNetData(reply, out t));
            // The time comes back parsed from the first '@' slot of TimeData.
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), t);
        }
    }
}

[Collection("game")]
public class TimeSysTests
{
    [Fact]
    public void SlotsSplitOnAtAndExpiredBoostsReadAsNow()
    {
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        DateTime later = DateTime.Now.AddMinutes(30);
        // Slot 1 gets a future time and slot 3 a past one, while slot 2 stays "_".
        TimeSys.ChangeTime(1, later.ToString());
        TimeSys.ChangeTime(3, DateTime.Now.AddMinutes(-5).ToString());
        string[] slots = SingLeton<MainData>.Instance.GameData.TimeData.Split('@');
        // Both sides go through ToString, which drops the sub-second part that a DateTime
        // comparison would see.
        Assert.Equal(later.ToString(), slots[1]);
        Assert.Equal("_", slots[2]);
        Assert.Equal(later.ToString(), TimeSys.GetTime(1).ToString());
        Assert.True(Math.Abs((TimeSys.GetTime(3) - DateTime.Now).TotalSeconds) < 2);
        Assert.True(Math.Abs((TimeSys.GetTime(2) - DateTime.Now).TotalSeconds) < 2);
    }
}

[Collection("game")]
public class TimerTests
{
    static int ticks, delays, realTicks;
    static void Tick(object[] o) { ticks++; }
    static void Once(object[] o) { delays++; }
    static void Real(object[] o) { realTicks++; }

    [Fact]
    public void IntervalDelayScaledUnscaledAndDestroyByName()
    {
        // The counters are static, so they are reset for each run.
        ticks = delays = realTicks = 0;
        Timer.CallBackOfIntervalTimer(0.1f, Tick);
        Timer.DelayCallBack(0.25f, Once);
        Timer.CallBackOfIntervalTimer(0.1f, true, Real);
        // In 0.5 s of game time, the 0.1 s intervals fire 5 times and the 0.25 s delay fires once.
        GameFixture.Frames(10);
        Assert.Equal(5, ticks);
        Assert.Equal(1, delays);
        Assert.Equal(5, realTicks);

        // With timeScale at 0, only the unscaled timer keeps counting, reaching 10.
        Time.timeScale = 0;
        GameFixture.Frames(10);
        Time.timeScale = 1;
        Assert.Equal(5, ticks);
        Assert.Equal(10, realTicks);

        // Timers are destroyed by their callback's method name. An unknown name such as
        // "NoSuchTimer" throws nothing.
        Timer.DestroyTimer("Tick");
        Timer.DestroyTimer("Real");
        Timer.DestroyTimer("NoSuchTimer");
        GameFixture.Frames(10);
        Assert.Equal(5, ticks);
        Assert.Equal(1, delays);
        Assert.Equal(10, realTicks);
    }
}

[Collection("game")]
public class EventCenterTests
{
    static int calls;
    static void Count() { calls++; }
    static void RemoveSelf() { calls += 10; EventCenter.RemoveListener(EGameEvet.Warning, RemoveSelf); }

    [Fact]
    public void TwiceKeptTwiceAndRemovalDuringBroadcast()
    {
        calls = 0;
        EventCenter.AddListener(EGameEvet.Warning, Count);
        EventCenter.AddListener(EGameEvet.Warning, Count);
        EventCenter.AddListener(EGameEvet.Warning, RemoveSelf);
        // Both copies of Count run, plus RemoveSelf: 1 + 1 + 10 = 12.
        EventCenter.Broadcast(EGameEvet.Warning);
        Assert.Equal(12, calls);
        // One removal takes off only one copy of Count, so the next broadcast adds 1, giving 13.
        // RemoveSelf has already removed itself during the first broadcast.
        EventCenter.RemoveListener(EGameEvet.Warning, Count);
        EventCenter.RemoveListener(EGameEvet.Warning, RemoveSelf);
        EventCenter.Broadcast(EGameEvet.Warning);
        Assert.Equal(13, calls);
        // This removes the last copy so later tests start with no Warning listeners.
        EventCenter.RemoveListener(EGameEvet.Warning, Count);
    }
}
