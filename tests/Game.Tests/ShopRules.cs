/*
 * Checks the shop, privilege and rank rules directly against a fresh PlayerData set as the global
 * game data. Data creates that save, sets it on the MainData singleton and clears DataSys's cached
 * rank bonuses. Each test restores a default save in finally. The "game" collection keeps xUnit
 * from running these tests in parallel with others in that collection that share the same
 * singletons.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

// The rules under the shops and the career: the shop's lock and ad levels, privilege tiers and their bonuses, rank
// bonuses, rank-up experience.
[Collection("game")]
public class ShopRules
{
    /// <summary>
    /// Clearing Dic_rankBuffer drops any rank bonuses cached from an earlier save.
    /// </summary>
    static PlayerData Data(uint maxLevel = 1)
    {
        PlayerData d = new PlayerData();
        d.MaxLevel = maxLevel;
        SingLeton<MainData>.Instance.GameData = d;
        DataSys.Dic_rankBuffer = null;
        return d;
    }

    // The button each level 1..n shows: C coins, A ad, L lock.
    static string Shop(int n)
    {
        // One prefab instance is reused for every level, and SetLevel is called with the 0-based
        // index i, so s[i] describes level i.
        GameObject item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/MechaShoopItem"));
        string s = "";
        for (int i = 0; i < n; i++)
        {
            item.name = i.ToString();
            item.GetComponent<MechaShoopMono>().SetLevel((uint)i);
            Transform box = item.transform.Find("AmateBox");
            s += box.Find("AD2Btn").gameObject.activeSelf ? "A" : box.Find("Lock").gameObject.activeSelf ? "L" : "C";
            // Exactly one of the three buttons may be active for each level.
            Assert.Equal(1, (box.Find("AD2Btn").gameObject.activeSelf ? 1 : 0) + (box.Find("Lock").gameObject.activeSelf ? 1 : 0)
                + (box.Find("Coin2Btn").gameObject.activeSelf ? 1 : 0));
        }
        // The item is destroyed so instances do not pile up across calls.
        Object.Destroy(item);
        return s;
    }

    [Fact]
    public void ShopLocksAboveTheCapAndOffersOneLevelForAnAd()
    {
        GameControl gc = MonoSingleton<GameControl>.Instance;
        try
        {
            Data(1);
            // MaxLevel 1 and MaxLevel 5 give the same "CALL" layout.
            Assert.Equal("CALL", Shop(4));
            Data(5);
            Assert.Equal("CALL", Shop(4));
            // cap = MaxLevel - max(1, 4 + byTimes[60]); ad 0-2 below the cap by RandomInt
            PlayerData d = Data(12);
            // With byTimes[60] at 0, the cap is 12 - max(1, 4) = 8, so eight unlocked entries come
            // before the locks.
            Assert.Equal("CCCCCACCLL", Shop(10));
            gc.RandomInt = 1;
            Assert.Equal("CCCCCCCALL", Shop(10));
            gc.RandomInt = 2;
            Assert.Equal("CCCCCCACLL", Shop(10));
            d.byTimes[60] = 2;
            // 4 + 2 = 6 gives a cap of 12 - 6 = 6, so six unlocked entries are followed by two
            // locks.
            Assert.Equal("CCCACCLL", Shop(8));
        }
        finally
        {
            // GameControl is a shared singleton, so RandomInt is put back for the other tests.
            gc.RandomInt = 0;
            Data();
        }
    }

    [Fact]
    public void EachPrivilegeTierGivesTheBonusTheShopShows()
    {
        try
        {
            PlayerData d = Data();
            float[] had = new float[3];
            string[] prices = { "100", "200", "500", "1000", "2000", "5000", "10000", "20000", "50000" };
            for (int n = 1; n <= 27; n++)
            {
                DataSys.GetPrivilege(n, out BigInteger spend, out int p);
                // Tiers come in groups of three per price, so for example n = 4 gives (4 - 1) / 3
                // = 1, which is "200".
                Assert.Equal(prices[(n - 1) / 3], spend.ToString());
                // shop order damage, speed, discount; the bought kind takes the shown value, the others stay
                had[(n - 1) % 3] = p;
                DataSys.GetPrivilege(n, out float fire, out float sale, out float speed);
                // The out parameters come in the order fire, sale, speed, so they are rearranged
                // to the shop's order of damage, speed, discount before comparing.
                Assert.Equal(had, new[] { fire, speed, sale });
            }
            // privilege 3 (all +5) plus rank 3 (damage 2.5, discount 1.5, speed 2); whole percents for price and damage
            d.Privilegenum = 3;
            d.Level = 3;
            DataSys.GetAllBuffer(3, out float f, out float s, out float fs);
            Assert.Equal(new[] { 7.5f, 6.5f, 7f }, new[] { f, s, fs });
            Assert.Equal(new BigInteger(930), DataSys.Buffer2Spend(1000));
            Assert.Equal(new BigInteger(1070), DataSys.Buffer2Fire(1000));
            Assert.Equal(0.093f, DataSys.Buffer2FireSpeed(10), 4);
        }
        finally
        {
            Data();
        }
    }

    [Fact]
    public void RankBonusesFollowTheLastThreeRanks()
    {
        try
        {
            Data();
            // One row per rank from 0 to 4, as damage, discount, speed. Each step changes only one
            // value: rank 3 raises damage from 1 to 2.5, and discount and speed keep their values
            // from ranks 1 and 2.
            float[][] want = { new[] { 1f, 0, 0 }, new[] { 1f, 1.5f, 0 }, new[] { 1f, 1.5f, 2 }, new[] { 2.5f, 1.5f, 2 }, new[] { 2.5f, 3, 2 } };
            for (uint level = 0; level < want.Length; level++)
            {
                DataSys.GetBuffer4Rank(level, out float f, out float s, out float fs);
                Assert.Equal(want[level], new[] { f, s, fs });
            }
        }
        finally
        {
            Data();
        }
    }

    [Fact]
    public void RankUpNeedsTheNextRanksExperienceAndSpendsIt()
    {
        try
        {
            PlayerData d = Data();
            // 200 x next rank's Fire x (Level + 1)
            Assert.Equal(new BigInteger(20000), DataSys.ExpToUpLevel());
            d.Exp = 25000;
            // 25000 - 20000 leaves 5000, and the level rises to 1.
            DataSys.UpLevel();
            Assert.Equal(1u, d.Level);
            Assert.Equal(new BigInteger(5000), d.Exp);
            Assert.Equal(new BigInteger(80000), DataSys.ExpToUpLevel());
        }
        finally
        {
            Data();
        }
    }
}
