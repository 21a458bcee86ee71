/*
 * Builds the battle pieces by hand and checks their numbers directly: enemy HP per floor, fire
 * damage and interval per level with rank, privilege and boost bonuses, a fire unit's shooting,
 * hits and kills, the Boom zone and the creators' payouts. The constructor gives each test fresh
 * player data, an empty enemy list on the shared Map and a Canvas chain matching the coin icon
 * path. Dispose destroys what the tests made and resets that shared state after a frame. Boxes
 * come from the Box prefab with a creator found by reflection, and hits are real bullets moved
 * through a couple of physics frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

// The rules the battle rests on: enemy HP per floor, the rows' listeners, fire and fire speed per level with the boosts,
// the kill payouts.
[Collection("game")]
public class BattleRules : IDisposable
{
    readonly GameObject canvas;
    readonly Map map = SingLeton<Map>.Instance;

    public BattleRules()
    {
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        map.list_Enemy = new List<List<Transform>>();
        // What the creators fly their coins to (InitDataStr.coinIcon); the Package only lends FlyCoinAni.
        canvas = new GameObject("Canvas");
        Transform t = canvas.transform;
        // The first path segment names the root, so only the segments after it are built as a
        // nested chain under this Canvas.
        foreach (string n in InitDataStr.coinIcon.Split('/').Skip(1))
        {
            Transform c = new GameObject(n).transform;
            c.SetParent(t);
            t = c;
        }
        MonoSingleton<Package>.Instance.enabled = false;
    }

    public void Dispose()
    {
        // Destroy takes effect at the end of a frame, so one frame runs before the shared data and
        // map list are reset.
        Object.Destroy(canvas);
        Object.Destroy(MonoSingleton<Package>.Instance.gameObject);
        foreach (BulletMove b in Object.FindObjectsOfType<BulletMove>()) Object.Destroy(b.gameObject);
        GameFixture.Frames(1);
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        map.list_Enemy = null;
        DataSys.MapCreatInt = 0;
    }

    // The creators are internal to the game.
    static I_Creator Creator(int kind)
    {
        // Looks up the type by name in the game's assembly; kind 1, 2 and 3 are the box, electric
        // box and fridge, and kind 4 is the diamond box.
        return (I_Creator)Activator.CreateInstance(typeof(Enemy).Assembly.GetType("ConcreteCreator" + kind));
    }

    static Enemy Box(BigInteger hp, I_Creator creator)
    {
        Enemy e = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/Box")).GetComponent<Enemy>();
        e.Hp = hp;
        e.Creator = creator;
        // Shows the HP just set on the box's HPTxt label, which the hit test later reads back.
        e.InitShowHP();
        return e;
    }

    static void Hit(Enemy e, BigInteger attack)
    {
        GameObject b = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Obj/Bullet2"));
        b.transform.position = e.transform.position;
        b.GetComponent<BulletMove>().attack = attack;
        // Two 0.02 s frames at 10 units a second move the bullet 0.4 units, enough for the physics
        // contact with the box it starts on.
        b.GetComponent<Rigidbody2D>().velocity = UnityEngine.Vector2.up * 10;
        GameFixture.Frames(2, 0.02f);
        Object.Destroy(b);
    }

    [Fact]
    public void EnemyHpGrowsByAFactorOf365PerFloor()
    {
        int[] mins = Enumerable.Range(0, 5).Select(f => (int)DataSys.GetEnemy(f).Min).ToArray();
        // Each floor's maximum is the next floor's minimum (floor 1 tops out at 10, floor 2 starts
        // there), and the bounds grow about 3.65 times a floor: 36, 131, 478.
        Assert.Equal(new[] { 1, 3, 10, 36, 131 }, mins);
        Assert.Equal(10, (int)DataSys.GetEnemy(1).Max);
        for (int i = 0; i < 200; i++)
        {
            BigInteger hp = BigInteger.Zero.Range(DataSys.GetEnemy(2).Min, DataSys.GetEnemy(2).Max);
            // Range excludes the maximum: floor 2 spans 10 to 36, so draws lie in 10..35.
            Assert.InRange((int)hp, 10, 35);
        }
        // Floor 4's span (131 to 478) takes two bytes: the draws reach its upper part too.
        int[] hps = Enumerable.Range(0, 200).Select(i => (int)BigInteger.Zero.Range(DataSys.GetEnemy(4).Min, DataSys.GetEnemy(4).Max)).ToArray();
        Assert.All(hps, h => Assert.InRange(h, 131, 477));
        Assert.Contains(hps, h => h > 400);
    }

    [Fact]
    public void ADestroyedRowIsNoLongerCalledBack()
    {
        CenterDown gone = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/MapRow")).GetComponent<CenterDown>();
        Object.Destroy(gone.gameObject);
        // The row must be really destroyed before the broadcast; the check is that its flag did
        // not change after StopMap was sent.
        GameFixture.Frames(1);
        EventCenter.Broadcast(EGameEvet.StopMap);
        Assert.False((bool)typeof(CenterDown).GetField("destroyWhenEmpty", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gone));
    }

    [Fact]
    public void FireDoublesSpeedClimbsAndTheBoostsApply()
    {
        // Fire doubles per level: 5 × 2^(level − 1).
        Assert.Equal(new BigInteger[] { 5, 10, 20, 40 }, new uint[] { 1, 2, 3, 4 }.Select(l => DataSys.GetRobot(l).fire));
        Assert.Equal(0.74f, DataSys.GetRobot(3).fireSpeed, 3);
        // The speed is 4 shots a second at level 30 and still 4 at level 45.
        Assert.Equal(4f, DataSys.GetRobot(30).fireSpeed);
        Assert.Equal(4f, DataSys.GetRobot(45).fireSpeed);
        // Rank 0 gives +1 % damage; speed 0.5 shots/s is a 2 s interval.
        Assert.Equal(101, (int)DataSys.Buffer2Fire(100));
        Assert.Equal(2f, DataSys.Buffer2FireSpeed(0.5f), 3);
        // Privilege 2 (+5 % damage, +5 % speed) and rank 2 (ranks 0-2: +1 % damage, +2 % speed) add up; boost slot 1
        // halves the interval.
        SingLeton<MainData>.Instance.GameData.Privilegenum = 2;
        SingLeton<MainData>.Instance.GameData.Level = 2;
        // 100 × (1 + 0.05 + 0.01) = 106.
        Assert.Equal(106, (int)DataSys.Buffer2Fire(100));
        // The interval shrinks by the summed speed bonuses: 2 s × (1 − 0.05 − 0.02) = 1.86 s; the
        // boost then halves it to 0.93 s.
        Assert.Equal(1.86f, DataSys.Buffer2FireSpeed(0.5f), 3);
        TimeSys.ChangeTime(1, DateTime.Now.AddMinutes(5).ToString());
        Assert.Equal(0.93f, DataSys.Buffer2FireSpeed(0.5f), 3);
    }

    [Fact]
    public void FireUnitShootsLevelBulletsAtItsIntervalOnlyWhileEnemiesAreThere()
    {
        // A million HP keeps the target alive through every shot, so the bullet count is limited
        // only by the fire interval.
        Enemy target = Box(1000000, Creator(1));
        target.transform.position = new Vector3(0, 500, 0);
        GameObject unit = new GameObject("Fighter");
        unit.AddComponent<Image>();
        unit.tag = Tags.fire;
        unit.AddComponent<Attack>().Level = 30;
        // 40 frames of 0.025 s make one second of game time.
        GameFixture.Frames(40, 0.025f);
        // Nothing to shoot: no bullet, but the schedule goes on.
        Assert.Empty(Object.FindObjectsOfType<BulletMove>());
        map.AddEnemy(target.transform, true);
        GameFixture.Frames(40, 0.025f);
        BulletMove[] shots = Object.FindObjectsOfType<BulletMove>();
        // Level 30: 4 shots a second of 5 * 2^29 (+1 % rank 0), flying up at 10 units a second.
        Assert.InRange(shots.Length, 3, 5);
        // 5 × 2^29 = 2684354560; with the rank bonus and integer division this gives 271119810560
        // / 100 = 2711198105.
        Assert.All(shots, b => Assert.Equal(BigInteger.Parse("2684354560") * 101 / 100, b.attack));
        Assert.Equal(10f, shots[0].GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        // Boost slot 1 ahead: twice as many once the current wait is over.
        TimeSys.ChangeTime(1, DateTime.Now.AddMinutes(5).ToString());
        GameFixture.Frames(60, 0.025f);
        Assert.InRange(Object.FindObjectsOfType<BulletMove>().Length, 7, 9);
        // Leaving the challenge game removes every bullet still in flight.
        EventCenter.Broadcast(EGameEvet.OutChallengeGame);
        Assert.Empty(Object.FindObjectsOfType<BulletMove>());
        Object.Destroy(unit);
        Object.Destroy(target.gameObject);
    }

    [Fact]
    public void HitsLowerHpAndAKillPaysThroughItsCreator()
    {
        Enemy e = Box(7, Creator(1));
        map.AddEnemy(e.transform, true);
        // 7 − 5 leaves 2 HP; nothing is paid until the box dies.
        Hit(e, 5);
        Assert.Equal(2, (int)e.Hp);
        Assert.Equal("2", e.transform.Find("BoxBast/HPTxt").GetComponent<Text>().text);
        Assert.Equal(10000, (int)SingLeton<MainData>.Instance.GameData.Glod);
        Hit(e, 5);
        // Paid the starting HP: coins and experience, the box gone from the map, a coin flying to the counter.
        Assert.Equal(10007, (int)SingLeton<MainData>.Instance.GameData.Glod);
        Assert.Equal(7, (int)SingLeton<MainData>.Instance.GameData.Exp);
        Assert.Empty(map.list_Enemy);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(e == null);
        Assert.NotNull(GameObject.Find("Canvas/coin_min"));
        Assert.NotNull(GameObject.Find("BlueBomb"));
    }

    [Fact]
    public void TheBoomZoneBlowsEveryBoxUpUnpaidAndResetsTheFloor()
    {
        // Only box a sits inside the zone at the origin; b is 500 units away, yet both must go, so
        // a single Boom contact clears the whole map.
        Enemy a = Box(5, Creator(1)), b = Box(5, Creator(1));
        b.transform.position = new Vector3(500, 0, 0);
        map.AddEnemy(a.transform, true);
        map.AddEnemy(b.transform);
        DataSys.MapCreatInt = 4;
        GameObject zone = new GameObject("BoomZone");
        zone.layer = LayerMask.NameToLayer("Boom");
        zone.AddComponent<BoxCollider2D>().size = new UnityEngine.Vector2(10, 10);
        // Four physics frames let the box and the zone collider meet.
        GameFixture.Frames(4, 0.02f);
        Assert.Equal(0, DataSys.MapCreatInt);
        Assert.True(a == null && b == null);
        Assert.Empty(map.list_Enemy);
        // Boxes blown up by the zone pay nothing: the coins stay at the starting 10000.
        Assert.Equal(10000, (int)SingLeton<MainData>.Instance.GameData.Glod);
        Object.Destroy(zone);
    }

    [Fact]
    public void CreatorsPayByKindWithTheCoinBoostAndTheDiamondCap()
    {
        PlayerData d = SingLeton<MainData>.Instance.GameData;
        I_Creator[] kinds = { Creator(1), Creator(2), Creator(3) };
        for (int k = 0; k < 3; k++)
        {
            GameObject box = new GameObject("Box");
            box.AddComponent<Animator>();
            kinds[k].FactoryMethod(box, 100);
        }
        // Experience is the coin times 1, 2 and 3 (box, electric box, fridge).
        Assert.Equal(10300, (int)d.Glod);
        Assert.Equal(600, (int)d.Exp);
        Assert.NotNull(GameObject.Find("BlueBigBomb"));
        Assert.NotNull(GameObject.Find("GreenBomb"));
        // Boost slot 3 ahead: coins x5, experience unchanged.
        TimeSys.ChangeTime(3, DateTime.Now.AddMinutes(5).ToString());
        GameObject one = new GameObject("Box");
        one.AddComponent<Animator>();
        Creator(1).FactoryMethod(one, 100);
        // With the coin boost a kind-1 kill pays 500: 10300 + 500 = 10800, while experience gains
        // only 100, to 700.
        Assert.Equal(10800, (int)d.Glod);
        Assert.Equal(700, (int)d.Exp);
        // Diamond box: 10 a kill until the daily count reaches 10000.
        float dmd = SingLeton<MainData>.Instance.PlayerDataDmdCoin;
        // From 9990, the first diamond kill adds 10 and reaches 10000, so the second pays nothing:
        // the total rises by exactly 10.
        d.ShootDmd = 9990;
        Creator(4).FactoryMethod(new GameObject("DmdBox"), 100);
        Creator(4).FactoryMethod(new GameObject("DmdBox"), 100);
        Assert.Equal(dmd + 10, SingLeton<MainData>.Instance.PlayerDataDmdCoin);
        Assert.Equal(10000, d.ShootDmd);
        SingLeton<MainData>.Instance.PlayerDataDmdCoin = dmd;
    }
}
