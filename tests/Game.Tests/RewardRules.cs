using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules under the tasks, achievements and gifts: daily reset, claimed tasks, task targets, all-done box, achievement
// rewards, power box, offline amount, the free mecha window's ad. Windows are made in-process on one canvas.
[Collection("game")]
public class RewardRules : IDisposable
{
    static PlayerData Data => SingLeton<MainData>.Instance.GameData;
    static WindowSys Wnds => SingLeton<WindowSys>.Instance;
    static float Dmd => SingLeton<MainData>.Instance.PlayerDataDmdCoin;

    public RewardRules()
    {
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        if (Wnds._allWnds == null) Wnds.Init(new GameObject("Canvas").transform);
    }

    public void Dispose()
    {
        Time.timeScale = 1;
        SingLeton<MainData>.Instance.GameData = new PlayerData();
    }

    [Fact]
    public void NewDayResetsTasksSpinsAndBoxAndClaimedTasksStayClaimed()
    {
        UseTask u = MonoSingleton<UseTask>.Instance;
        Data.taskProgress[3] = 7;
        DataSys.SaveStr("oldday", DateTime.Today.ToString());
        u.InitTask();
        // The spin task claimed in TaskWnd after the load counts no more; the same day keeps the counters.
        Data.taskProgress[1] = -1;
        u.BtnOnClick(TastType.E_LuckyDrawTast);
        u.BtnOnClick(TastType.E_BuyMechaTast);
        Assert.Equal(-1, Data.taskProgress[1]);
        Assert.Equal(8, Data.taskProgress[3]);
        DataSys.SaveStr("oldday", DateTime.Today.AddDays(-1).ToString());
        u.InitTask();
        Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(0, Data.taskProgress[i]));

        // Spins and the all-done box come back when the last save (slot 0) was on another day.
        Data.LuckyRoll = 0;
        Data.BoxIson = true;
        TimeSys.ChangeTime(0, DateTime.Now.AddDays(-1).ToString());
        MonoSingleton<DataSavaSys>.Instance.RefreshWenkData();
        Assert.Equal(3, Data.LuckyRoll);
        Assert.False(Data.BoxIson);
    }

    [Fact]
    public void TaskWndPaysTasksTheAllDoneBoxAchievementsAndThePowerBox()
    {
        for (int i = 0; i < 6; i++) Data.taskProgress[i] = -1;
        Data.taskProgress[3] = 19;
        Data.taskProgress[4] = 3;
        Data.achievemtps[0].number = 3;
        // What MainWnd holds in the game: the diamond counter rewards fly to, and the big reward's mask.
        GameObject main = new GameObject("MainWnd(Clone)"), mask = new GameObject("MaskPlay");
        Transform t = main.transform;
        t.SetParent(Wnds.View, false);
        foreach (string n in InitDataStr.dmdIcon.Split('/').Skip(3))
        {
            Transform c = new GameObject(n).transform;
            c.SetParent(t, false);
            t = c;
        }
        mask.AddComponent<Image>();
        mask.AddComponent<MaskPlayMono>();
        MonoSingleton<Package>.Instance.enabled = false;
        Wnds.OpenWnd<TaskWnd>();
        TaskWnd w = Wnds.GetWnd<TaskWnd>();
        Func<string, bool> on = n => w.GetControl<Button>(n).gameObject.activeSelf;
        Action<string> click = n => w.GetControl<Button>(n).onClick.Invoke();
        float dmd = Dmd;
        // Buy-mecha needs 20, merge 3.
        Assert.True(on("Btn2Goto4") && !on("BtnGetAward4") && on("BtnGetAward5"));
        click("BtnGetAward5");
        Assert.Equal(dmd + 100, Dmd);
        Data.taskProgress[3] = 20;
        w.InitModel();
        click("BtnGetAward4");
        // A refresh with the box still shut does not add its reward to the click again.
        w.InitModel();
        click("TaskMaxBox");
        click("TaskMaxBox");
        Assert.Equal(dmd + 700, Dmd);
        Assert.True(Data.BoxIson);

        // Friends 3 of 3: tier 1 pays 200 diamonds and 15 + 5 power, as its row shows; the next goal is 5.
        w.GetControl<Toggle>("TglAchievement").isOn = true;
        string row = "MainPanel/SVAchievement/Viewport/Content/Achievement1/";
        Assert.Equal("x20", w.SelfTransform.Find(row + "TrueArea/SuperTxtGroup/SuperTxt").GetComponent<Text>().text);
        w.SelfTransform.Find(row + "Button").GetComponent<Button>().onClick.Invoke();
        GameFixture.Frames(30);
        Assert.Equal(dmd + 900, Dmd);
        Assert.Equal(20, Data.PowerCoin);
        Assert.Equal("0/5", w.SelfTransform.Find(row + "Slider/AchievementNumber").GetComponent<Text>().text);
        // Progress 1 needs 14 power: the box pays 14 diamonds once, keeping 6 power towards 20.
        click("AchievementMaxBox");
        click("AchievementMaxBox");
        Assert.Equal(dmd + 914, Dmd);
        Assert.Equal(new[] { 2, 6 }, new[] { Data.PowerProgress, Data.PowerCoin });
        // With power for two boxes (20 and 28) and the window refreshed twice, one click opens one box.
        Data.PowerCoin = 48;
        w.InitModel();
        w.InitModel();
        click("AchievementMaxBox");
        Assert.Equal(dmd + 934, Dmd);
        // The box's coins fly on a scaled timer; then the stand-ins go before the window closes (closing it with only
        // MainWnd left would start the main screen's map).
        Time.timeScale = 1;
        GameFixture.Frames(30);
        foreach (GameObject o in new[] { main, mask, MonoSingleton<Package>.Instance.gameObject }) UnityEngine.Object.Destroy(o);
        GameFixture.Frames(1);
        w.Close();
        SingLeton<MainData>.Instance.PlayerDataDmdCoin = dmd;
    }

    [Fact]
    public void AFreeMechaWindowClosedBeforeItsAdArrivesIsNotMoved()
    {
        Wnds.OpenWnd<FreeMechaWnd>();
        FreeMechaWnd w = Wnds.GetWnd<FreeMechaWnd>();
        w.Close();
        GameFixture.Frames(1);
        Assert.Equal(Vector2.zero, w.GetControl<Image>("FreeBG").GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void OfflineCoinsAreMinutesTimesAllFireCappedAtTwoDays()
    {
        Data.areaDates[0].Level = 1;
        Data.areaDates[12].Level = 2;
        Assert.Equal(new[] { "1.35k", "43.2k", "0" }, new[] { 90.5, 3 * 1440, 9.5 }.Select(Offline).ToArray());
    }

    // The amount OffLineWnd shows after this many minutes away (a fresh window each time; 0 when it closes itself).
    string Offline(double minutes)
    {
        TimeSys.ChangeTime(0, DateTime.Now.AddMinutes(-minutes).ToString());
        OffLineWnd w = new OffLineWnd();
        w.CreateWnd("OffLineWnd", Wnds.View);
        w.InitContorl();
        w.Initial();
        bool shown = ((RectTransform)w.SelfTransform).anchoredPosition.x != 9999;
        string coin = w.GetControl<Text>("TxtCoin").text;
        GameFixture.Frames(15);
        w.Destroy();
        Assert.Equal(coin != "0", shown);
        return coin;
    }
}
