/*
 * Tests mecha prices, the coin check and the grid's restore, drop and save rules in-process. The
 * tests build a small Package by hand and drive it with one-frame steps. Each test replaces
 * GameData with a fresh PlayerData at both start and end, so no values leak across the shared
 * collection.
 */
using BigInteger = System.Numerics.BigInteger;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules under the grid: prices (byTimes, rank and privilege discount), the coin check, the grid's drop rules and save.
[Collection("game")]
public class GridRules
{
    /// <summary>
    /// This is read on every access, so it follows each replacement of GameData.
    /// </summary>
    static PlayerData Data => SingLeton<MainData>.Instance.GameData;

    [Fact]
    public void PricesRiseWithByTimesAndTheDiscountComesFromRankAndPrivilege()
    {
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        Assert.Equal(100, (int)DataSys.GetRobot(1).Spend);
        Data.byTimes[1] = 3;
        Data.byTimes[2] = 1;
        // Three earlier buys raise robot 1 from 100 to 112.
        Assert.Equal(112, (int)DataSys.GetRobot(1).Spend);
        Assert.Equal(1393, (int)DataSys.GetRobot(2).Spend);
        // The shop's level: 1 until MaxLevel 8, then MaxLevel - max(1, 7 + byTimes[60]).
        Data.MaxLevel = 7;
        Assert.Equal(1, DataSys.MacheLevel());
        Data.MaxLevel = 10;
        Assert.Equal(3, DataSys.MacheLevel());
        Data.byTimes[60] = 2;
        Assert.Equal(1, DataSys.MacheLevel());
        // Rank 1 gives a 1.5% sale and privilege 3 another 5%; the sum is cut to whole percent.
        Assert.Equal(1000, (int)DataSys.Buffer2Spend(1000));
        Data.Level = 1;
        Assert.Equal(980, (int)DataSys.Buffer2Spend(1000));
        Data.Privilegenum = 3;
        Assert.Equal(930, (int)DataSys.Buffer2Spend(1000));

        // The purchase checks the full price but takes the discounted one.
        Data.Glod = 1000;
        int bought = 0;
        var tasks = MonoSingleton<UseTask>.Instance.dic_Task;
        MonoSingleton<UseTask>.Instance.dic_Task = new System.Collections.Generic.Dictionary<TastType, int> { [TastType.E_BuyMechaTast] = 0 };
        EventCenter.Broadcast<EBy_Glod, UnityEngine.Events.UnityAction, BigInteger>(EGameEvet.By_Coin, EBy_Glod.E_ByMache, () => bought++, 1000);
        Assert.Equal(1, bought);
        // Level 1 and privilege 3 are still set from above, so the 1000 check passes and 930 is
        // taken, leaving 70.
        Assert.Equal(70, (int)Data.Glod);
        Assert.Equal(1, Data.taskProgress[(int)TastType.E_BuyMechaTast]);
        Assert.Equal(1, Data.achievemtps[(int)AchievementType.E_Mecha].number);
        MonoSingleton<UseTask>.Instance.dic_Task = tasks;
        SingLeton<MainData>.Instance.GameData = new PlayerData();
    }

    [Fact]
    public void GridRestoresDropsAndSavesInSlotOrder()
    {
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        // Storage has three slots and battle has two, so index 4 is battle slot 1. MaxLevel 60
        // makes level 60 the top level.
        Data.MaxLevel = 60;
        Data.areaDates = new AreaDate[15];
        Data.areaDates[0].Level = 2;
        Data.areaDates[2].Level = 60;
        Data.areaDates[4].Level = 3;
        GameObject root = new GameObject("GridTest");
        Package p = root.AddComponent<Package>();
        p.PackageOne = Slots(root, "One", 3, 0);
        p.PackageTwo = Slots(root, "Two", 2, 400);
        p.Distbin = new GameObject("Bin").transform;
        p.Distbin.position = new Vector3(900, 900, 0);
        // One frame lets the Package place units from areaDates.
        GameFixture.Frames(1);
        try
        {
            // Restore: storage first, then battle (tag fire, scale 1.1).
            Transform a = Unit(p.PackageOne, 0, 2), b = Unit(p.PackageTwo, 1, 3), c = Unit(p.PackageOne, 2, 60);
            Assert.Equal(Tags.idle, a.tag);
            Assert.Equal(Tags.fire, b.tag);
            Assert.Equal(1.1f, b.localScale.x, 3);

            // An empty battle slot takes it; a different level swaps; level 60 swaps instead of merging.
            a.position = new Vector3(30, 420, 0);
            Assert.True(p.SetItem(a));
            Assert.Equal(Tags.fire, a.tag);
            b.position = new Vector3(0, 400, 0);
            Assert.True(p.SetItem(b));
            Assert.Same(b, Unit(p.PackageTwo, 0, 3));
            Assert.Same(a, Unit(p.PackageTwo, 1, 2));
            Assert.Equal(Tags.fire, a.tag);
            // Raising b to 60 makes c's drop a swap with another level-60 unit, so b goes back to
            // storage slot 2 tagged idle.
            Unit(p.PackageTwo, 0, 3).GetComponent<Attack>().Level = 60;
            c.position = new Vector3(0, 400, 0);
            Assert.True(p.SetItem(c));
            Assert.Same(c, Unit(p.PackageTwo, 0, 60));
            Assert.Equal(Tags.idle, Unit(p.PackageOne, 2, 60).tag);

            // A gift box refuses the drop, is not saved, and far from every slot nothing moves.
            GameObject gift = new GameObject("Gift");
            gift.AddComponent<Image>();
            gift.tag = Tags.Gift;
            gift.transform.SetParent(p.PackageOne.GetChild(1), false);
            c.position = new Vector3(200, 0, 0);
            Assert.False(p.SetItem(c));
            c.position = new Vector3(600, 600, 0);
            Assert.False(p.SetItem(c));
            p.SavePackageData();
            // The saved levels are: storage 0 emptied, the gift slot saved as 0, b at 60, then
            // battle c at 60 and a at 2.
            Assert.Equal(new uint[] { 0, 0, 60, 60, 2 }, System.Array.ConvertAll(Data.areaDates, x => x.Level)[..5]);
            Assert.Equal(0.6f, p.PackageTwo.GetChild(0).GetComponent<Image>().color.a, 3);
        }
        finally
        {
            // This stops the timer named Fuse so it cannot fire in later tests of the collection.
            Timer.DestroyTimer("Fuse");
            Object.Destroy(root);
            // Unity's Object.Destroy takes effect at the end of a frame, so one frame completes
            // the removal.
            GameFixture.Frames(1);
            SingLeton<MainData>.Instance.GameData = new PlayerData();
        }
    }

    /// <summary>
    /// Each slot is an Image tagged Package, placed 200 apart along x at height y.
    /// </summary>
    static Transform Slots(GameObject root, string name, int n, float y)
    {
        Transform grid = new GameObject(name).transform;
        grid.SetParent(root.transform, false);
        for (int i = 0; i < n; i++)
        {
            GameObject s = new GameObject("Slot" + i);
            s.AddComponent<Image>();
            s.tag = Tags.Package;
            s.transform.SetParent(grid, false);
            s.transform.position = new Vector3(i * 200, y, 0);
        }
        return grid;
    }

    static Transform Unit(Transform grid, int slot, uint level)
    {
        Transform t = grid.GetChild(slot).GetChild(0);
        // This asserts the level of the unit in the slot before returning it, so a wrong placement
        // fails here.
        Assert.Equal(level, t.GetComponent<Attack>().Level);
        return t;
    }
}
