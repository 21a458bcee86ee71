/*
 * Spawns the main screen's enemy blocks one after another. On each Event_Down broadcast, unless
 * the map is paused or locked with a block still present, it instantiates a MapRow at BornY and
 * fills its 8x8 grid from Map.data. Each box gets HP from the current level's range and is
 * registered with Map, and then the level counter goes up. Event_BoomAllEnemy sets isLock and
 * opens FallWnd; OpenLock and BoomAndBorn clear the lock and spawn again. rows tracks spawned
 * blocks and has destroyed ones pruned before each use.
 */
using System.Collections.Generic;
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// 主界面刷怪：每块地图是一个 CenterDown，里面按 Map.Init 的 8x8 布局摆 Enemy 箱子，
/// 块往下掉过 -340 时（Event_Down）在上方接着刷下一块，一块一层（DataSys.MapCreatInt），血量逐层变高
/// </summary>
public class TestMap : MonoSingleton<TestMap>
{
    public const string MapPath = "Canvas/View/MainWnd(Clone)/MainPanel/GameMap";
    /// <summary>
    /// 格子边长；新块放在 -340 + 8 格处，正好接在上一块上面
    /// </summary>
    const float Cell = 130;
    /// <summary>
    /// Example: -340 + 8 × 130 = 700.
    /// </summary>
    const float BornY = -340 + 8 * Cell;

    /// <summary>
    /// 敌人掉到底（炸弹层）后上锁并打开 FallWnd，锁住时 Event_Down 不刷新块；OpenLock 或 BoomAndBorn 解锁
    /// </summary>
    private bool isLock;
    /// <summary>
    /// Destroyed blocks compare equal to null in Unity, so they are removed before each count.
    /// </summary>
    private List<Transform> rows = new List<Transform>();

    void Awake()
    {
        Listen();
    }

    /// <summary>
    /// 挂在主界面 GameMap 上时，主界面一出来就开始刷怪
    /// </summary>
    void Start()
    {
        OpenLock();
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EGameEvet.Event_Down, Down);
        EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, Fall);
    }

    // 先移除再添加，重新登录清掉所有监听后也能恢复
    void Listen()
    {
        // Removing first keeps repeated calls from OpenLock from adding the handlers twice.
        OnDestroy();
        EventCenter.AddListener(EGameEvet.Event_Down, Down);
        EventCenter.AddListener(EGameEvet.Event_BoomAllEnemy, Fall);
    }

    /// <summary>
    /// 回到主界面时调用：解锁，地图上没有块时刷第一块
    /// </summary>
    public void OpenLock()
    {
        Listen();
        isLock = false;
        rows.RemoveAll(t => t == null);
        // Spawns only when no block is left and the map is running, so returning to the main
        // screen with blocks in play adds none.
        if (rows.Count == 0 && SingLeton<WindowSys>.Instance.MapContorl == EGameEvet.Event_Down)
        {
            Born();
        }
    }

    /// <summary>
    /// FallWnd 的奖励：炸掉剩下的敌人，重新刷一块
    /// </summary>
    public void BoomAndBorn(object[] objs)
    {
        // 上锁让这次爆炸不再打开 FallWnd
        isLock = true;
        EventCenter.Broadcast(EGameEvet.Event_BoomAllEnemy);
        isLock = false;
        // Spawns without checking MapContorl, unlike Down and OpenLock.
        Born();
    }

    private void Down()
    {
        rows.RemoveAll(t => t == null);
        // 挑战中地图是停的；上锁时还在掉的块不再要下一块
        if (SingLeton<WindowSys>.Instance.MapContorl != EGameEvet.Event_Down || (isLock && rows.Count > 0))
        {
            return;
        }
        // Reaching here while locked means no block remains, so the lock is lifted and a fresh
        // block comes.
        isLock = false;
        Born();
    }

    /// <summary>
    /// 敌人碰到炸弹层：全部爆炸（Enemy 里把 MapCreatInt 清 0），打开 FallWnd
    /// </summary>
    private void Fall()
    {
        // A boom while already locked, or while the map is paused, opens no window.
        if (isLock || SingLeton<WindowSys>.Instance.MapContorl != EGameEvet.Event_Down)
        {
            return;
        }
        isLock = true;
        SingLeton<WindowSys>.Instance.OpenWnd<FallWnd>();
    }

    /// <summary>
    /// 刷一块 8x8：1 普通箱子，2/3 占 3x3 的大箱子，4 钻石箱，0/5/6 空
    /// </summary>
    private void Born()
    {
        GameObject parent = GameObject.Find(MapPath);
        if (parent == null)
        {
            return;
        }
        rows.RemoveAll(t => t == null);
        Map map = SingLeton<Map>.Instance;
        // 没有块时 Map 里剩下的都是已经不在的敌人（比如重新载入场景后）
        if (rows.Count == 0 && map.list_Enemy != null)
        {
            map.DestoryAllEnemy();
        }
        // The enemies are parented to this row below, so they move with it.
        Transform row = Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/MapRow")).transform;
        row.SetParent(parent.transform, false);
        row.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, BornY);
        rows.Add(row);

        // HP range for the level given by the block counter, which only goes up after the block is
        // filled.
        EnemyData data = DataSys.GetEnemy(DataSys.MapCreatInt);
        // Map lays out its data for this block before the grid is read.
        map.Init();
        bool first = true;
        for (int y = 0; y < 8; y++)
        {
            for (int x = 0; x < 8; x++)
            {
                // The grid is read row by row, with y = 0 as the top row.
                int code = map.data[new Vector2(x, y)];
                string prefab;
                I_Creator creator;
                float size = 1;
                switch (code)
                {
                    case 1:
                        prefab = "Box";
                        creator = new ConcreteCreator1();
                        break;
                    case 2:
                        prefab = "ElectricBox";
                        creator = new ConcreteCreator2();
                        size = 3;
                        break;
                    case 3:
                        prefab = "FridgeBox";
                        creator = new ConcreteCreator3();
                        size = 3;
                        break;
                    case 4:
                        prefab = "DmdBox";
                        creator = new ConcreteCreator4();
                        break;
                    default:
                        continue;
                }
                // 大箱子占 9 格，血量 9 倍
                BigInteger hp = BigInteger.Zero.Range(data.Min, data.Max) * (size > 1 ? 9 : 1);
                Transform box = Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/" + prefab)).transform;
                box.SetParent(row, false);
                // 第 0 行在最上面；大箱子以左上格为原点占 3x3，放在中间那格
                float cx = x + (size - 1) / 2;
                float cy = y + (size - 1) / 2;
                // Example: a big box with origin (2,0) is centred at (3,1), giving local (-65,
                // 325); a small box at (0,0) lands at (-455, 455).
                box.localPosition = new Vector3((cx - 3.5f) * Cell, (3.5f - cy) * Cell, 0);
                Enemy enemy = box.GetComponent<Enemy>();
                enemy.Hp = hp;
                enemy.Creator = creator;
                enemy.InitShowHP();
                // 一块是 Map 里的一组，机甲先打最下面（最早）的一组
                map.AddEnemy(box, first);
                first = false;
            }
        }
        // The next block uses the next level's HP range.
        DataSys.MapCreatInt++;
    }
}
