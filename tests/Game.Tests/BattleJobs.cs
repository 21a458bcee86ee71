using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Mechas shoot, enemy rows fall, kills pay; played through the start program (waits are game time).
public class BattleJobs
{
    const string Map = "dump Canvas/View/MainWnd(Clone)/MainPanel/GameMap";
    const string Down = "Canvas/View/MainWnd(Clone)/MainPanel/DownArea/";
    const string Coin = "dump Canvas/View/MainWnd(Clone)/MainPanel/game-top-bg/CoinBG";

    static int[] Hp(string dump)
    {
        return Regex.Matches(dump, "HPTxt Text=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    static int Rows(string dump)
    {
        return Regex.Matches(dump, "MapRow\\(Clone\\)").Count;
    }

    [Fact]
    public void BattleUnitsAimAtTheTouchAndShoot()
    {
        using (var run = new GameRun())
        {
            string t = run.Play("wait 1", Map, "wait 2", Map, "dump Bullet2",
                "drag Fighter(Clone) " + Down + "PackageTwo/Slot2", "touch 540,2000", "wait 1", "dump Bullet2", "wait 1",
                "dump Bullet2", "untouch", "wait 2", Map);
            // In storage the unit does not shoot: no bullet, no hit.
            Assert.Equal(Hp(GameRun.Part(t, "dump Canvas", 0)), Hp(GameRun.Part(t, "dump Canvas", 1)));
            Assert.Contains("error: no object Bullet2", GameRun.Part(t, "dump Bullet2", 0));
            // In a battle slot it fires a pooled bullet every 2 s (level 1) up at the touch, through the boxes.
            Assert.Contains("Bullet2\n", GameRun.Part(t, "dump Bullet2", 1) + GameRun.Part(t, "dump Bullet2", 2));
            Assert.True(Hp(GameRun.Part(t, "dump Canvas")).Sum() < Hp(GameRun.Part(t, "dump Canvas", 1)).Sum());
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void RowsFallPauseUnderAPopupBlowUpAndTheRescueRespawns()
    {
        using (var run = new GameRun())
        {
            string t = run.Play("wait 1", Map, "click RankBtn", "wait 2", "click Canvas/View/ShengYaWnd(Clone)/CloseBtn",
                "wait 8", Map, "wait 2.5", Map, "wait 1.5", "dump Canvas/View", "click Canvas/View/FallWnd(Clone)/Button",
                "wait 0.5", "dump Canvas/View");
            string first = GameRun.Part(t, "dump Canvas", 0);
            Assert.Equal(1, Rows(first));
            // Floor 0: small boxes 1-2, big ones nine times that.
            Assert.All(Hp(first), h => Assert.True(h <= 2 || h % 9 == 0 && h <= 18));
            // The popup held the map 2 s, so 9 s of falling brings no second row yet (it comes at 10.4 s), 11.5 s does.
            Assert.Equal(1, Rows(GameRun.Part(t, "dump Canvas", 1)));
            Assert.Equal(2, Rows(GameRun.Part(t, "dump Canvas", 2)));
            // At 12.7 s the first row hit the Boom zone: every box blew up and the rescue window is open.
            string fall = GameRun.Part(t, "dump Canvas", 3);
            Assert.Equal(0, Rows(fall));
            Assert.Contains("FallWnd(Clone)", fall);
            string after = GameRun.Part(t, "dump Canvas");
            Assert.DoesNotContain("FallWnd(Clone)", after);
            Assert.Equal(1, Rows(after));
            Assert.All(Hp(after), h => Assert.True(h <= 18));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void KillsPayCoinsAndExperience()
    {
        using (var run = new GameRun())
        {
            string[] buy = Enumerable.Repeat("click game-bottom-btn3", 4).ToArray();
            string[] place = Enumerable.Range(0, 5)
                .Select(i => "drag " + Down + "PackageOne/Slot" + i + "/Fighter(Clone) " + Down + "PackageTwo/Slot" + i).ToArray();
            // A free-upgrade window may come with a buy; closing it still gives the unit.
            string t = run.Play(new[] { "wait 1" }.Concat(buy).Concat(new[] { "click Canvas/View/FreeUpWnd(Clone)/CloseBtn", "wait 0.2" })
                .Concat(place).Concat(new[] { "wait 0.2", Coin, Map, "wait 8", Coin, Map }).ToArray());
            int Coins(string d) => (int)(double.Parse(Regex.Match(d, "TxtCoin Text=\"([\\d.]+)k\"").Groups[1].Value,
                System.Globalization.CultureInfo.InvariantCulture) * 1000);
            int before = Coins(GameRun.Part(t, Coin, 0)), after = Coins(GameRun.Part(t, Coin));
            Assert.True(after > before, before + " -> " + after);
            Assert.True(Hp(GameRun.Part(t, Map)).Length < Hp(GameRun.Part(t, Map, 0)).Length);
            // Experience is in the save only (the rank bar shows whole percent of 20000): at least the coins earned.
            string save = DKCommonUtils.Decrypt(File.ReadAllText(Path.Combine(run.DataDir, "playerData.json")));
            int exp = int.Parse(Regex.Match(save, "\"Exp\":\"(\\d+)\"").Groups[1].Value);
            Assert.True(exp >= after - before - 10, exp + " exp");
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }
}
