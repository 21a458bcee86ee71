/*
 * Holds one randomly generated 8×8 grid of cell codes and a list of enemy groups for the current
 * map. Init fills a flat 64-cell array in four passes: walls, 3×3 electric boxes, 3×3 fridges and
 * single boxes. Each later pass claims only cells that the earlier passes left free, and the
 * result is copied into data keyed by (x, y). Enemies are kept in groups: AddEnemy opens or
 * extends the last group, DestoryEnemy and Insert edit groups in place, and Handle and RangeHandle
 * read only the first group.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

/// <summary>
/// 地图数据
/// </summary>
public class Map : SingLeton<Map>
{

    /// <summary>
    /// 节点属性
    /// </summary>
    public Dictionary<Vector2, int> data;
    public List<List<Transform>> list_Enemy;

    public void Init()
    {
        data = new Dictionary<Vector2, int>();
        // Flat row-major layout: index = y * 8 + x, so i + 1 is the cell to the right and i + 8
        // the cell below.
        int[] mapstate = new int[8 * 8];
        /*  map 8*8
         *  0 空白   1墙壁    2 电箱顶部  3冰箱顶部    4箱子
         *  5 电箱占位
         *  6 冰箱占位
         * 
         */
        for (int i = 0; i < mapstate.Length; i++)
        {
            // The int Random.Range(1, 100) yields 1–99, so 64 of the 99 values make a wall.
            if (Random.Range(1, 100) < 65)
            {
                mapstate[i] = 1;
            }
            else
            {
                mapstate[i] = 0;
            }
        }

        for (int i = 0; i < mapstate.Length; i++)
        {
            // Only blank cells in columns 0–5 and rows 0–5 may anchor a block, which keeps i + 2
            // and i + 16 + 2 inside the 64 cells; the last possible anchor, 45, reaches cell 63.
            if (mapstate[i] == 0 && i % 8 <= 5 && i < 48)
            {
                int rangenumber = Random.Range(0, 100);
                // Values 65–74 (10 in 100) place an electric box, and only when the other eight
                // cells of the 3×3 area are blank or wall. Walls there are overwritten, while
                // cells already claimed by another block (codes above 1) stop the placement.
                if (rangenumber >= 65 && rangenumber < 75 && mapstate[i + 1] <= 1 && mapstate[i + 2] <= 1 && mapstate[i + 8] <= 1
                    && mapstate[i + 8 + 1] <= 1 && mapstate[i + 8 + 2] <= 1 && mapstate[i + 16] <= 1
                    && mapstate[i + 16 + 1] <= 1 && mapstate[i + 16 + 2] <= 1)
                {
                    mapstate[i] = 2;

                    // The anchor keeps code 2 and the rest of the block gets 5, so later passes
                    // treat those cells as taken.
                    mapstate[i + 1] = 5;
                    mapstate[i + 2] = 5;
                    mapstate[i + 8] = 5;
                    mapstate[i + 8 + 1] = 5;
                    mapstate[i + 8 + 2] = 5;
                    mapstate[i + 16] = 5;
                    mapstate[i + 16 + 1] = 5;
                    mapstate[i + 16 + 2] = 5;
                }
            }
        }
        for (int i = 0; i < mapstate.Length; i++)
        {
            if (mapstate[i] == 0 && i % 8 <= 5 && i < 48)
            {
                int rangenumber = Random.Range(0, 100);
                // Fridge pass: the same 3×3 test with values 75–82 (8 in 100), run after the box
                // pass so it cannot overlap an electric box.
                if (rangenumber >= 75 && rangenumber < 83 && mapstate[i + 1] <= 1 && mapstate[i + 2] <= 1 && mapstate[i + 8] <= 1
                    && mapstate[i + 8 + 1] <= 1 && mapstate[i + 8 + 2] <= 1 && mapstate[i + 16] <= 1
                    && mapstate[i + 16 + 1] <= 1 && mapstate[i + 16 + 2] <= 1)
                {
                    mapstate[i] = 3;

                    mapstate[i + 1] = 6;
                    mapstate[i + 2] = 6;
                    mapstate[i + 8] = 6;
                    mapstate[i + 8 + 1] = 6;
                    mapstate[i + 8 + 2] = 6;
                    mapstate[i + 16] = 6;
                    mapstate[i + 16 + 1] = 6;
                    mapstate[i + 16 + 2] = 6;
                }
            }
        }

        for (int i = 0; i < mapstate.Length; i++)
        {
            // Codes here run 0–6, so only cells still blank can become a single box, with values
            // 83–87 (5 in 100).
            if (mapstate[i] <= 0)
            {
                int rangenumber = Random.Range(0, 100);
                if (rangenumber >= 83 && rangenumber < 88)
                {
                    mapstate[i] = 4;
                }
            }
        }
        for (int y = 0; y < 8; y++)
        {
            for (int x = 0; x < 8; x++)
            {
                // data.Add throws on a duplicate key, so calling Init again depends on the fresh
                // dictionary created at its start.
                data.Add(new Vector2(x, y), mapstate[y * 8 + x]);
            }
        }
    }

    /// <summary>
    /// isNode starts a new group holding just this enemy; otherwise the enemy joins the most recent
    /// group, or starts the first group when none exists.
    /// </summary>
    public void AddEnemy(Transform enemy, bool isNode = false)
    {
        if (list_Enemy == null)
            list_Enemy = new List<List<Transform>>();
        if (isNode)
        {
            List<Transform> ts = new List<Transform>();
            ts.Add(enemy);
            list_Enemy.Add(ts);
            return;
        }
        else
        {
            if (list_Enemy.Count == 0)
            {
                List<Transform> ts = new List<Transform>();
                ts.Add(enemy);
                list_Enemy.Add(ts);
            }
            else
            {
                list_Enemy[list_Enemy.Count - 1].Add(enemy);
            }
        }
    }

    public void DestoryEnemy(Transform enemy)
    {
        // Walks both levels backwards so RemoveAt does not shift entries that have not been
        // visited yet; a group left empty is dropped from the outer list.
        for (int i = list_Enemy.Count - 1; i >= 0; i--)
        {
            for (int j = list_Enemy[i].Count - 1; j >= 0; j--)
            {
                if (enemy == list_Enemy[i][j])
                {
                    list_Enemy[i].RemoveAt(j);
                }
                if (list_Enemy[i].Count == 0)
                {
                    list_Enemy.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Replaces each occurrence of enemy with the minibox entries at the same position and in the
    /// same order, so group [A, E, B] with minibox [m1, m2] becomes [A, m1, m2, B]. Because
    /// iteration runs backwards, the inserted entries sit at j and above and are not visited again.
    /// </summary>
    public void Insert(Transform enemy, Transform[] minibox)
    {
        for (int i = list_Enemy.Count - 1; i >= 0; i--)
        {
            for (int j = list_Enemy[i].Count - 1; j >= 0; j--)
            {
                if (enemy == list_Enemy[i][j])
                {
                    list_Enemy[i].RemoveAt(j);
                    for (int n = 0; n < minibox.Length; n++)
                    {
                        list_Enemy[i].Insert(j + n, minibox[n]);
                    }
                }
            }
        }
    }

    public void DestoryAllEnemy()
    {
        list_Enemy.Clear();
    }

    /// <summary>
    /// Returns the first group, or null when there are no groups.
    /// </summary>
    public List<Transform> Handle()
    {
        if (list_Enemy.Count != 0)
        {
            return list_Enemy[0];
        }
        return null;
    }

    public Transform RangeHandle()
    {
        // Picks one member of the first group. The int Random.Range excludes Handle().Count, so
        // the index lies within a non-empty group. With no groups, Handle() returns null and this
        // line throws NullReferenceException.
        int rangeIndex = Random.Range(0, Handle().Count);
        return Handle()[rangeIndex];
    }

    public bool IsFindEnemy()
    {
        return list_Enemy.Count > 0;
    }
}
