/*
 * Drives the game end to end through GameRun. Each test writes a playerData.json into the run's
 * data directory, plays a script of waits, clicks and dumps, and gets back one transcript string.
 * GameRun.Part slices that transcript by dump command, so the order of dumps in a script decides
 * which section an assertion reads. Lines and Diamonds parse those sections, and every test ends
 * by checking that the run logged no exception.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The mecha shop, the privilege shop, career and rank up, played through the start program from a save.
public class ShopJobs
{
    /// <summary>
    /// Path prefixes to the entries of the mecha list and the privilege list; appending a child
    /// name such as "5" selects one entry.
    /// </summary>
    const string Units = "AmateView/Viewport/Content/", Tiers = "PrivilegeView/Viewport/Content/";

    // A returning player's save: plain JSON naming MaxLevel is read as it is; missing fields keep their defaults.
    static void Save(GameRun run, string json)
    {
        File.WriteAllText(Path.Combine(run.DataDir, "playerData.json"), json);
    }

    /// <summary>
    /// Counts only lines that equal the text exactly after trimming, so a line such as "Lock
    /// Text=..." with extra attributes is not counted.
    /// </summary>
    static int Lines(string dump, string line)
    {
        return dump.Split('\n').Count(l => l.Trim() == line);
    }

    static int Diamonds(string t, int n)
    {
        // If the section has no dmdCoinTxt number, Groups[1].Value is empty and int.Parse throws,
        // which fails the test.
        return int.Parse(Regex.Match(GameRun.Part(t, "dump game-top-bg", n), "dmdCoinTxt Text=\"(\\d+)\"").Groups[1].Value);
    }

    [Fact]
    public void MechaShopLocksOffersAnAdAndSellsForCoins()
    {
        using (var run = new GameRun())
        {
            // Enough coins for one purchase but not for a second one, with MaxLevel 12 so the shop
            // has both unlocked and locked levels.
            Save(run, "{\"Glod\":\"3000\",\"MaxLevel\":\"12\"}");
            // The script buys entry 1 for coins, then tries entry 2, which should be refused. It
            // closes the refusal window, takes the ad offer on entry 5 and reopens the shop for a
            // second AmateView dump.
            string t = run.Play("wait 1", "click ShopBtn", "wait 0.3", "dump AmateView", "dump " + Units + "5",
                "click " + Units + "1/AmateBox/Coin2Btn", "wait 0.3", "dump CoinBG",
                "click " + Units + "2/AmateBox/Coin2Btn", "wait 0.3", "dump NeedCoinWnd(Clone)", "click NeedCoinWnd(Clone)/CloseBtn",
                "click " + Units + "5/AmateBox/AD2Btn", "wait 1", "dump PackageOne", "click ShopBtn", "wait 0.3", "dump AmateView");
            string shop = GameRun.Part(t, "dump AmateView", 0);
            // cap 12-4 = 8: levels 1-8 for coins except the ad level 6, levels 9-60 locked
            Assert.Equal(52, Lines(shop, "Lock"));
            Assert.Equal(7, Lines(shop, "Coin2Btn Button"));
            Assert.Contains("AD2Btn Button", GameRun.Part(t, "dump " + Units + "5"));
            Assert.Contains("CoinTxt Text=\"1.28k\"", shop);
            // 3000 - 1287 (and what kills brought meanwhile)
            Assert.Contains("TxtCoin Text=\"1.7", GameRun.Part(t, "dump CoinBG"));
            // The refusal window is on screen, so the second coin purchase was turned down.
            Assert.DoesNotContain("offscreen", GameRun.Part(t, "dump NeedCoinWnd"));
            // Taking the ad offer puts that mecha into the package.
            Assert.Contains("mecha-6", GameRun.Part(t, "dump PackageOne"));
            Assert.Equal(1, Lines(GameRun.Part(t, "dump AmateView"), "AD2Btn Button"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void PrivilegesBoughtInTurnRaiseTheBonuses()
    {
        using (var run = new GameRun())
        {
            // 700 coins pays for exactly the first five tiers, leaving the sixth unaffordable.
            Save(run, "{\"Glod\":\"700\",\"MaxLevel\":\"1\"}");
            // All six buy buttons are clicked in order before any wait, so each purchase sees the
            // coins left by the one before.
            string t = run.Play("wait 1", "click ShopBtn", "wait 0.3", "click TglPrivilege", "wait 0.2", "dump " + Tiers + "1",
                "click " + Tiers + "0/BuyBtn", "click " + Tiers + "1/BuyBtn", "click " + Tiers + "2/BuyBtn",
                "click " + Tiers + "3/BuyBtn", "click " + Tiers + "4/BuyBtn", "wait 0.3", "dump CoinBG",
                "click " + Tiers + "5/BuyBtn", "wait 0.3", "dump " + Tiers + "4", "dump " + Tiers + "5", "dump NeedCoinWnd(Clone)",
                "click ShopWnd(Clone)/CloseBtn", "click RankBtn", "wait 0.3", "dump ShengYaWnd(Clone)");
            string first = GameRun.Part(t, "dump " + Tiers + "1");
            Assert.Contains("Icon Image=common-skill-3", first);
            Assert.Contains("TxtCoin Text=\"100\"", first);
            // Only the tier after the first shows a Lock while nothing has been bought.
            Assert.Equal(1, Lines(first, "Lock"));
            // 100+100+100+200+200 = 700; the sixth (200) is refused
            Assert.Matches("TxtCoin Text=\"\\d?\\d\"", GameRun.Part(t, "dump CoinBG"));
            Assert.Equal(1, Lines(GameRun.Part(t, "dump " + Tiers + "4"), "Bought"));
            Assert.Contains("BuyBtn Button", GameRun.Part(t, "dump " + Tiers + "5"));
            Assert.DoesNotContain("offscreen", GameRun.Part(t, "dump NeedCoinWnd"));
            string career = GameRun.Part(t, "dump ShengYaWnd");
            // privilege 5: damage 10, speed 8, discount 5; rank 0 adds damage 1
            Assert.Contains("SaleTxt Text=\"-5%\"", career);
            Assert.Contains("FireTxt Text=\"11%\"", career);
            Assert.Contains("FireSpeed Text=\"8%\"", career);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void RankUpPaysTheShownDiamonds()
    {
        using (var run = new GameRun())
        {
            // Each slot adds ";0,0" to the areaDates string; fourteen of them follow the leading
            // "12,1".
            string slots = ";0,0";
            Save(run, "{\"Exp\":\"25000\",\"MaxLevel\":\"12\",\"areaDates\":\"12,1" + string.Concat(Enumerable.Repeat(slots, 14)) + "\"}");
            string t = run.Play("wait 1", "click RankBtn", "wait 0.3", "dump ShengYaWnd(Clone)", "click UpRankBtn", "wait 0.3",
                "dump UpRankWnd(Clone)", "click UpRankWnd(Clone)/lgTxt113", "wait 0.3", "dump Tips2UpRankWnd(Clone)", "dump game-top-bg",
                "click Tips2UpRankWnd(Clone)/Button", "wait 0.3", "dump game-top-bg", "click RankBtn", "wait 0.3", "dump ShengYaWnd(Clone)");
            string career = GameRun.Part(t, "dump ShengYaWnd", 0);
            Assert.Contains("UpRankBtn Button", career);
            // With this save the total fire is high enough that ranking up raises no warning.
            Assert.Contains("FireAllTxt Text=\"总火力：10.2k\"", career);
            string offer = GameRun.Part(t, "dump UpRankWnd");
            Assert.Contains("TxtCoin Text=\"30\"", offer);
            Assert.Contains("NextLevelTxt Text=\"新兵Ⅱ\"", offer);
            Assert.Contains("NextFire Text=\"100\"", GameRun.Part(t, "dump Tips2UpRankWnd"));
            Assert.Contains("RankTxt Text=\"新兵Ⅱ\"", GameRun.Part(t, "dump game-top-bg"));
            // The difference between the two diamond readings must equal the 30 shown as the
            // price.
            Assert.Equal(30, Diamonds(t, -1) - Diamonds(t, 0));
            // 25000 - 20000 left of the next 80000
            career = GameRun.Part(t, "dump ShengYaWnd", 1);
            // 5000 / 80000 = 0.0625, which is shown as fill=0.06.
            Assert.Contains("fill=0.06", career);
            // With only 5000 of 80000 experience, the button is gone.
            Assert.DoesNotContain("UpRankBtn", career);
            Assert.DoesNotContain("Exception", run.Errors);
        }
        // too little fire: the warning, "no" keeps the rank, "yes" still ranks up and pays
        using (var run = new GameRun())
        {
            // Without areaDates and with MaxLevel 3, the fire is low, so ranking up shows the
            // warning.
            Save(run, "{\"Exp\":\"25000\",\"MaxLevel\":\"3\"}");
            string t = run.Play("wait 1", "click RankBtn", "wait 0.3", "click UpRankBtn", "wait 0.3", "click UpRankWnd(Clone)/Btn2GetDouble",
                "wait 0.5", "click Tips2FireLackWnd(Clone)/BtnFalse", "dump RankTxt", "click UpRankWnd(Clone)/lgTxt113", "wait 0.3",
                "dump game-top-bg", "click Tips2FireLackWnd(Clone)/Btn2True", "wait 0.3", "dump game-top-bg");
            Assert.Contains("新兵Ⅰ", GameRun.Part(t, "dump RankTxt"));
            Assert.Contains("RankTxt Text=\"新兵Ⅱ\"", GameRun.Part(t, "dump game-top-bg"));
            Assert.Equal(30, Diamonds(t, -1) - Diamonds(t, 0));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }
}
