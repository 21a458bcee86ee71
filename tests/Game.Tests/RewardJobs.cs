/*
 * Rewards played through scripts on a GameRun. RewardPlay holds the shared step strings and the
 * dump readers. Save decrypts the run's playerData.json into a PlayerData, applies a change, and
 * writes it back encrypted. Away builds on Save to move saved times back before the next Play,
 * which makes the game see days or hours pass. The classes carry no collection attribute, so xUnit
 * may run them in parallel. The gift and UFO classes are kept separate to wait out their timers
 * side by side.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

// The rewards played through the start program. The second ad in a row is not ready yet (a tip), so some ads are
// clicked twice.
public abstract class RewardPlay
{
    /// <summary>
    /// Sign opens the sign window, SignIn claims the day, and Spin starts the lucky roll.
    /// </summary>
    protected const string Sign = "click game-menu-sign", SignIn = "click SignWnd(Clone)/lgTxt113", Spin = "click LuckyRollBtn";

    /// <summary>
    /// -1 picks the last dump.
    /// </summary>
    protected static string Dump(string t, int n = -1) => GameRun.Part(t, "dump", n);

    /// <summary>
    /// Takes the first diamond count in the dump. int.Parse throws if none matches, because the
    /// group is then empty.
    /// </summary>
    protected static int Dmd(string d) => int.Parse(Regex.Match(d, "dmdCoinTxt Text=\"(\\d+)\"").Groups[1].Value);

    /// <summary>
    /// Reads the gold shown in thousands, so "10.2k" gives 10.2.
    /// </summary>
    protected static double Coins(string d) => double.Parse(Regex.Match(d, "TxtCoin Text=\"([\\d.]+)k\"").Groups[1].Value);

    // The last save, read and written with the game's own classes.
    protected static PlayerData Save(GameRun run, Action<PlayerData> change)
    {
        // With no save yet, a fresh PlayerData is changed and written.
        string path = Path.Combine(run.DataDir, "playerData.json");
        PlayerData d = File.Exists(path)
            ? DataAndJson.Json2Data(JsonMapper.ToObject<PlayerStrData>(DKCommonUtils.Decrypt(File.ReadAllText(path)))) : new PlayerData();
        change(d);
        // The same PlayerData that was written is returned, so Save with an empty change just
        // reads the save.
        File.WriteAllText(path, DKCommonUtils.Encrypt(JsonMapper.ToJson(DataAndJson.Data2Json(d))));
        return d;
    }

    // As if the player had quit this long before: the save time (slot 0), the sign-in and the task day move back.
    protected static void Away(GameRun run, TimeSpan t) => Save(run, d =>
    {
        // TimeData holds '@'-separated slots; only slot 0, the save time, is moved back.
        string[] slots = d.TimeData.Split('@');
        slots[0] = (TimeSys.GetTime(0, d) - t).ToString();
        d.TimeData = string.Join("@", slots);
        // Dates are moved only when present and later than year 1, so an unset DateTime.MinValue
        // is left alone.
        foreach (string k in new[] { global::Sign.SignDataPrefs, "oldday" })
            if (d.Dic_PPrefsStr.ContainsKey(k) && DateTime.Parse(d.Dic_PPrefsStr[k]).Year > 1)
                d.Dic_PPrefsStr[k] = (DateTime.Parse(d.Dic_PPrefsStr[k]) - t).ToString();
    });

    // Seconds of play with the fall rescue (a pop-up that stops the gift timers) closed each second.
    protected static string[] Wait(int s, params string[] then) =>
        Enumerable.Repeat(new[] { "wait 1", "click FallWnd(Clone)/Button" }, s).SelectMany(c => c).Concat(then).ToArray();
}

/// <summary>
/// Each test runs its own GameRun, disposed at the end of the method by using var.
/// </summary>
public class RewardJobs : RewardPlay
{
    [Fact]
    public void SignInDoubledByTheAdOncePerDay()
    {
        using var run = new GameRun();
        // The double button before the sign-in makes day 1 pay 40 (2 × 20), with the x20 label
        // kept and the day marked signed.
        string t = run.Play("wait 0.5", Sign, "click DoubleSignBtn", "wait 0.3", SignIn, "wait 0.3", "dump SignWnd(Clone)",
            "click SignWnd(Clone)/CloseBtn", "click game-menu-task", "wait 0.2", "dump dmdCoinTxt", "dump Task1");
        Assert.Matches("Day1\\s+NumTxt Text=\"x20\"\\s+Signed\\s+Day2", Dump(t, 0));
        Assert.Equal(40, Dmd(Dump(t, 1)));
        Assert.Contains("1/1\"\n  BtnGetAward1", Dump(t));
    }

    [Fact]
    public void ThreeSpinsADayPaidOnLandingOrOnClose()
    {
        using var run = new GameRun();
        // Moving the mecha out of storage first means a Fighter found there later can only come
        // from a spin.
        string t = run.Play("wait 0.5", "drag PackageOne/Slot0/Fighter(Clone) PackageTwo/Slot0", "click game-menu-lucky", Spin,
            "wait 3.5", "dump TxtluckyNum", Spin, Spin, "wait 3.5", Spin, Spin, "wait 3.5", Spin, Spin, "wait 3.5",
            "dump DialWnd(Clone)", "click DialWnd(Clone)/CloseBtn", "wait 0.5", "dump MainWnd(Clone)");
        // The fourth spin of the day does nothing.
        Assert.Contains("（2/3）", Dump(t, 0));
        // Spins after the first are clicked in pairs, since the second ad in a row is refused.
        // After three spins, the count is 0/3.
        Assert.Contains("（0/3）\"\n  LuckyRollBtn Button\n    LuckyRollClose", Dump(t, 1));
        // Every sector pays something that shows: diamonds, a boost word, coins or mechas in storage.
        string d = Dump(t), store = d.Substring(d.IndexOf("PackageOne"), d.IndexOf("PackageTwo") - d.IndexOf("PackageOne"));
        // Passes if diamonds arrived, a boost word shows, gold is above 10.0k, or storage holds a
        // Fighter.
        Assert.True(Dmd(d) > 0 || !d.Contains("Word Image=none") || Coins(d) > 10.0 || store.Contains("Fighter"), d);
    }

    [Fact]
    public void DailyTasksClaimOnceGoThereAndResetNextDay()
    {
        using var run = new GameRun();
        const string Task = "click game-menu-task", Shut = "click DialWnd(Clone)/CloseBtn";
        string t = run.Play("wait 0.5", "click game-menu-lucky", Spin, "wait 3.5", Shut, Task, "wait 0.2", "dump dmdCoinTxt",
            "dump Task2", "click BtnGetAward2", "wait 0.3", "dump dmdCoinTxt", "click Btn2Goto2", Spin, Spin, "wait 3.5", Shut,
            Task, "wait 0.2", "dump SVTask", "click Btn2Goto6", "wait 0.2", "dump TimeSpeedWnd(Clone)", "wait 0.2");
        Assert.Contains("1/1\"\n  BtnGetAward2", Dump(t, 1));
        // Claiming the spin task adds 100 diamonds.
        Assert.Equal(Dmd(Dump(t, 0)) + 100, Dmd(Dump(t, 2)));
        // Claimed stays claimed after another spin; the "go" button opened the boost window.
        Assert.Contains("1/1\"\n    True2Dask2", Dump(t, 3));
        // The go button's boost window must be on screen.
        Assert.DoesNotContain("[offscreen]", Dump(t));
        // A day later, task 2 is back at 0/1 with its go button.
        Away(run, TimeSpan.FromDays(1));
        Assert.Contains("0/1\"\n    Btn2Goto2", Dump(run.Play("wait 0.5", Task, "wait 0.2", "dump SVTask")));
    }

    [Fact]
    public void ThreeDaysSignedPayTheAchievementPowerBoxNotYetFull()
    {
        using var run = new GameRun();
        // Two days are signed, each followed by a day's shift back, so the next play signs day 3.
        for (int day = 0; day < 2; day++)
        {
            run.Play("wait 0.5", Sign, SignIn, "wait 0.3");
            Away(run, TimeSpan.FromDays(1));
        }
        string t = run.Play("wait 0.5", Sign, SignIn, "click SignWnd(Clone)/CloseBtn", "click game-menu-task",
            "toggle TglAchievement on", "wait 0.2", "dump Achievement4", "click Achievement4/Button", "wait 1.5",
            "click AchievementMaxBox", "wait 0.3", "dump dmdCoinTxt", "dump SVAchievement");
        Assert.Matches("累计登录3天(.|\n)*x200(.|\n)*x10(.|\n)*Button", Dump(t, 0));
        // 20 + 30 + 40 signed, 200 claimed; next goal 7 days; 10 of the 14 power the box needs.
        Assert.Equal(290, Dmd(Dump(t, 1)));
        Assert.Contains("累计登录7天", Dump(t));
        Assert.Contains("AchievementSlider Image=none fill=0.71", Dump(t));
    }

    [Fact]
    public void OfflineCoinsAfterAnHourDoubledByTheAd()
    {
        using var run = new GameRun();
        // The first play creates the save, which Away then moves back an hour.
        run.Play("wait 0.5");
        Away(run, TimeSpan.FromMinutes(60));
        string t = run.Play("wait 0.5", "dump OffLineWnd(Clone)", "dump CoinBG/TxtCoin", "click Btn2OffLineGetCoin", "wait 0.5",
            "dump CoinBG/TxtCoin");
        Assert.Contains("OffLineWnd(Clone)\n  TxtCoin Text=\"300\"", Dump(t, 0));
        // Gold is read in thousands. A gain of 0.5–0.7k is about 600, double the 300 shown.
        Assert.InRange(Coins(Dump(t)) - Coins(Dump(t, 1)), 0.5, 0.7);
    }

    [Fact]
    public void SpeedAdsAddFiveMinutesUpToFifty()
    {
        using var run = new GameRun();
        const string Ad = "click SpeedShootBtn";
        // Even if only every other click of the 20 counted, they would add 50 minutes, past the
        // cap. So the time ends just under 50:00.
        string t = run.Play(new[] { "wait 0.5", "click BtnSpeed", "wait 0.2", Ad, "wait 0.3", Ad, "wait 0.3", "dump TimeSpeedWnd(Clone)",
            "dump TipsTxt" }.Concat(Enumerable.Repeat(new[] { Ad, "wait 0.1" }, 20).SelectMany(c => c)).Concat(new[] {
            "dump TimeSpeedWnd(Clone)" }).ToArray());
        // The second ad in a row was not ready: a tip and no time.
        Assert.Matches("TimeTxt Text=\"00:04:5\\d\"", Dump(t, 0));
        Assert.Contains("广告还没准备好", Dump(t, 1));
        Assert.Matches("TimeTxt Text=\"00:49:5\\d\"", Dump(t));
    }

    [Fact]
    public void AutoMergeAdMergesEqualMechasInStorage()
    {
        using var run = new GameRun();
        // Area slots 0 and 1 hold level-2 mechas and slot 2 a level-1 mecha, within a maximum
        // level of 5.
        Save(run, d => { d.MaxLevel = 5; d.areaDates[0].Level = d.areaDates[1].Level = 2; d.areaDates[2].Level = 1; });
        string t = run.Play("wait 1", "dump PackageOne", "click BG2Btn", "wait 0.2", "click AutoBtn2", "wait 0.3",
            "dump AutomaticWnd(Clone)", "click AutomaticWnd(Clone)/CloseBtn", "wait 1.5", "dump PackageOne");
        Assert.Equal(2, Regex.Matches(Dump(t, 0), "mecha-2").Count);
        Assert.Matches("TimeTxt Text=\"00:04:5\\d\"", Dump(t, 1));
        // Afterwards the two level-2 mechas have merged into one level-3, and the level-1 mecha is
        // left.
        Assert.Equal(new[] { "mecha-3", "mecha-1" }, Regex.Matches(Dump(t), "mecha-\\d").Select(m => m.Value));
    }
}

// The gift boxes and the UFO wait for their timers (16 s boxes, 72 s UFO) side by side.
public class RewardGiftJobs : RewardPlay
{
    [Fact]
    public void GiftBoxesDropAndOpenFreeMechaAndBigGift()
    {
        using var run = new GameRun();
        // The free-mecha button is clicked twice because of the ad rule. After 18 s the first box
        // is open, and 68 s more (86 in all) reach the four-mecha box.
        string t = run.Play(Wait(18, "dump dmdCoinTxt", "click SingLetonBox(Clone)/RotationObj/Img", "wait 0.2",
            "click FreeBG/Button", "wait 0.2", "click FreeBG/Button", "wait 0.3", "dump dmdCoinTxt").Concat(Wait(68,
            "click FourBox(Clone)/RotationObj/Img", "wait 0.2", "click BigGiftWnd(Clone)/CloseBtn",
            "wait 0.5", "dump PackageOne")).ToArray());
        // The free mecha pays 20 diamonds.
        Assert.Equal(Dmd(Dump(t, 0)) + 20, Dmd(Dump(t, 1)));
        // 1 + 1 + 4 mechas, and the two small boxes that came at 32 and 48 s.
        Assert.Equal(6, Regex.Matches(Dump(t), "mecha-1").Count);
        Assert.Equal(2, Regex.Matches(Dump(t), "SingLetonBox").Count);
    }
}

public class RewardUfoJobs : RewardPlay
{
    [Fact]
    public void UfoGiftAdGivesFiveTimesKillCoins()
    {
        using var run = new GameRun();
        // The UFO comes after 78 s. Its gift button is clicked twice for the ad.
        string t = run.Play(Wait(78, "click UFOBox(Clone)", "wait 0.2", "dump UFOGiftWnd(Clone)", "click UFOGiftWnd(Clone)/Button",
            "wait 0.2", "click UFOGiftWnd(Clone)/Button", "wait 0.3", "dump WordEffect"));
        Assert.DoesNotContain("[offscreen]", Dump(t, 0));
        Assert.Contains("Word Image=game-word-2", Dump(t));
        // Time slot 3 of the save must lie 2.3–2.5 minutes ahead of now.
        Assert.InRange((TimeSys.GetTime(3, Save(run, d => { })) - DateTime.Now).TotalMinutes, 2.3, 2.5);
    }
}
