using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Buying mechas, dragging/merging in the grid, NewWnd, the bin and NeedCoinWnd, played through the start program.
public class GridJobs
{
    const string Down = "Canvas/View/MainWnd(Clone)/MainPanel/DownArea/";
    const string Buy = "click game-bottom-btn3";

    // A returning player's plain save: coins, MaxLevel and the levels of the 15 slots (storage first, then battle).
    static void Save(GameRun run, int glod, int maxLevel, params int[] levels)
    {
        string areas = string.Join(";", Enumerable.Range(0, 15).Select(i => (i < levels.Length ? levels[i] : 0) + ",1"));
        File.WriteAllText(Path.Combine(run.DataDir, "playerData.json"), "{\"Glod\":\"" + glod + "\",\"MaxLevel\":\"" + maxLevel
            + "\",\"byTimes\":\"" + string.Join(",", new int[64]) + "\",\"areaDates\":\"" + areas + "\"}");
    }

    static string Drag(string from, string to) => "drag " + Down + from + "/Fighter(Clone) " + Down + to;

    // The mecha sprites of the storage and battle slots, in dump order ("-" for an empty slot).
    static string Grid(string dump)
    {
        string area = dump.Substring(dump.IndexOf("PackageOne"), dump.IndexOf("Distbin") - dump.IndexOf("PackageOne"));
        return string.Join(" ", Regex.Split(area, "Slot\\d").Skip(1).Select(s => Regex.Match(s, "mecha-\\d+").Success ? Regex.Match(s, "mecha-\\d+").Value.Substring(6) : "-"));
    }

    static bool Open(string dump, string wnd) => dump.Contains(wnd + "(Clone)\n");

    [Fact]
    public void BuyTheCurrentMecha()
    {
        using (var run = new GameRun())
        {
            string d = GameRun.Part(run.Play("wait 0.5", Buy, Buy, "wait 0.3", "dump"), "dump");
            // 1 in 14 buys opens FreeUpWnd instead (its mecha comes on closing it, and byTimes does not rise).
            int bought = Grid(d).Split(' ').Take(10).Count(s => s == "1") - 1;
            Assert.Matches("TxtCoin Text=\"9\\.(79|80)k\"", d);
            if (bought == 2) Assert.Contains("macheCoinTxt Text=\"108\"", d);
            else Assert.True(Open(d, "FreeUpWnd"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
        using (var run = new GameRun())
        {
            Save(run, 10000, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
            string d = GameRun.Part(run.Play("wait 0.5", Buy, "wait 0.2", "dump"), "dump");
            Assert.Contains("TipsTxt Text=\"仓库已满\"", d);
            Assert.Contains("TxtCoin Text=\"10.0k\"", d);
            Assert.Equal("1 1 1 1 1 1 1 1 1 1 - - - - -", Grid(d));
        }
    }

    [Fact]
    public void DragPlacesSwapsMergesAndTheGridComesBack()
    {
        using (var run = new GameRun())
        {
            Save(run, 10000, 3, 1, 1, 2, 3, 3);
            string t = run.Play("wait 0.5", Drag("PackageOne/Slot1", "PackageOne/Slot0"), "wait 0.6",
                Drag("PackageOne/Slot2", "PackageTwo/Slot0"), Drag("PackageOne/Slot3", "PackageOne/Slot0"),
                Drag("PackageOne/Slot0", "PackageTwo/Slot0"), "drag " + Down + "PackageOne/Slot3/Fighter(Clone) 540,1700", "wait 0.3", "dump",
                Drag("PackageOne/Slot4", "PackageTwo/Slot0"), "wait 0.3", "dump");
            // 1+1 merged into 2, the 2 went to battle, 3 and 2 swapped, then 3 and the battle 2 swapped; a drop on the map snaps back.
            Assert.Equal("2 - - 2 3 - - - - - 3 - - - -", Grid(GameRun.Part(t, "dump", 0)));
            Assert.False(Open(GameRun.Part(t, "dump", 0), "NewWnd"));
            // 3+3 in battle makes a new top level 4: the absorbed 3 is gone, also after a restart.
            Assert.Equal("2 - - 2 - - - - - - 4 - - - -", Grid(GameRun.Part(t, "dump")));
            Assert.True(Open(GameRun.Part(t, "dump"), "NewWnd"));
            Assert.Equal("2 - - 2 - - - - - - 4 - - - -", Grid(GameRun.Part(run.Play("wait 0.5", "dump"), "dump")));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void NewTopLevelPaysDiamondsAndCoins()
    {
        using (var run = new GameRun())
        {
            Save(run, 10000, 3, 3, 3, 4);
            const string W = "Canvas/View/NewWnd(Clone)/";
            string t = run.Play("wait 0.5", Drag("PackageOne/Slot1", "PackageOne/Slot0"), "wait 0.3", "dump " + W.TrimEnd('/'),
                "click " + W + "Button", "wait 0.5", "dump", Drag("PackageOne/Slot2", "PackageOne/Slot0"), "wait 0.3",
                "click " + W + "Button", "wait 0.3", "click " + W + "lgTxt113", "wait 0.5", "dump");
            string w = GameRun.Part(t, "dump", 0), d1 = GameRun.Part(t, "dump", 1), d2 = GameRun.Part(t, "dump", 2);
            Assert.Contains("DmdTxt Text=\"400\"", w);
            Assert.Contains("CoinTxt Text=\"1.28k\"", w);
            // Level 4 > 3: the video pays 400x2 diamonds and 1286x2 coins.
            Assert.Contains("dmdCoinTxt Text=\"800\"", d1);
            Assert.Contains("TxtCoin Text=\"12.5k\"", d1);
            // The next video is not ready yet (tip 176); the plain claim pays 500x2 diamonds and 1286 coins.
            Assert.Contains("TipsTxt Text=\"广告还没准备好，请稍后再试\"", d2);
            Assert.Contains("dmdCoinTxt Text=\"1.80k\"", d2);
            Assert.Contains("TxtCoin Text=\"13.8k\"", d2);
            Assert.Equal("5 - - - - - - - - - - - - - -", Grid(d2));
            Assert.False(Open(d2, "NewWnd"));
            Assert.Equal("5 - - - - - - - - - - - - - -", Grid(GameRun.Part(run.Play("wait 0.5", "dump"), "dump")));
        }
    }

    [Fact]
    public void DropOnTheBinSellsTheMecha()
    {
        using (var run = new GameRun())
        {
            Save(run, 10000, 2, 1, 2);
            const string W = "Canvas/View/DeleteWnd(Clone)/";
            string t = run.Play("wait 0.5", Drag("PackageOne/Slot1", "Distbin"), "wait 0.2", "dump " + W.TrimEnd('/'),
                "click " + W + "BtnCancel", Drag("PackageOne/Slot1", "Distbin"), "wait 0.2", "click " + W + "BtnTrue", "wait 0.3", "dump");
            Assert.Contains("CoinTxt Text=\"1.28k\"", GameRun.Part(t, "dump", 0));
            Assert.Contains("macheIcon Image=mecha-2", GameRun.Part(t, "dump", 0));
            string d = GameRun.Part(t, "dump", 1);
            Assert.Contains("TxtCoin Text=\"11.2k\"", d);
            Assert.Equal("1 - - - - - - - - - - - - - -", Grid(d));
            Assert.False(Open(d, "DeleteWnd"));
            // After a restart the sold mecha stays gone and the refund stays paid.
            d = GameRun.Part(run.Play("wait 0.5", "dump"), "dump");
            Assert.Equal("1 - - - - - - - - - - - - - -", Grid(d));
            Assert.Contains("TxtCoin Text=\"11.2k\"", d);
        }
    }

    [Fact]
    public void NotEnoughCoinsVideoPaysOfflineCoin()
    {
        using (var run = new GameRun())
        {
            Save(run, 50, 1, 1);
            const string W = "Canvas/View/NeedCoinWnd(Clone)/";
            string t = run.Play("wait 0.5", Buy, "wait 0.2", "dump", "click " + W + "CloseBtn", Buy, "wait 0.2",
                "click " + W + "Btn2OffLineGetCoin", "wait 0.3", "dump", Buy, "wait 0.2", "dump");
            string d0 = GameRun.Part(t, "dump", 0), d1 = GameRun.Part(t, "dump", 1), d2 = GameRun.Part(t, "dump", 2);
            Assert.True(Open(d0, "NeedCoinWnd"));
            Assert.Contains("TxtCoin Text=\"1.20k\"", d0);
            Assert.Equal("1 - - - - - - - - - - - - - -", Grid(d0));
            Assert.Contains("TxtCoin Text=\"1.25k\"", d1);
            Assert.False(Open(d1, "NeedCoinWnd"));
            Assert.Contains("TxtCoin Text=\"1.15k\"", d2);
        }
    }
}
