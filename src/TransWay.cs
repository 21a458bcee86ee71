/*
 * Transform extension helpers, plus four jobs that repeat Map.Init's grid passes on a NativeArray.
 * The jobs expect a 64-cell, 8-wide array and must run in order, MapCreate1 to MapCreate4, on the
 * same array, because each pass reads the codes the earlier ones wrote.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;
/// <summary>
/// 变换组件拓展方法
/// </summary>
public static class TransWay
{

    public static void DelateAllChild(this Transform trans)
    {
        // Object.Destroy takes effect at the end of the frame, so the children still count here
        // and in any code that runs later in this frame.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
    }

    ///<summary>
    /// 方式的激活和失效，相对于彻底的激活和失效，该方式可以节约性能。
    ///</summary>
    ///<param name="ison">true:移动到该组件上；false：移走</param>
    public static void WindSetActive(this Transform trans, bool ison)
    {
        // The object stays active and is only shifted 3000 units on world y: true moves it down
        // and false moves it up. Calls must alternate, since two true calls in a row move it 6000
        // down.
        if (ison)
        {
            // 物体移动到该位置
            trans.position = trans.position - new Vector3(0, 3000, 0);
        }
        else
        {
            // 物体移走
            trans.position = trans.position + new Vector3(0, 3000, 0);
        }
    }

    /// <summary>
    /// 克隆变形组件位置
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="target"></param>
    public static void ClonePosition(this Transform trans, Transform target)
    {
        // Copies world position only; rotation and scale stay as they were.
        trans.transform.position = target.transform.position;
    }

}

public struct MapCreate1 : IJob
{
    public NativeArray<int> mapType;

    public void Execute()
    {
        for (int i = 0; i < mapType.Length; i++)
        {
            // Same wall pass as Map.Init: values 1–99, so 64 of 99 become walls.
            if (Random.Range(1, 100) < 65)
            {
                mapType[i] = 1;
            }
            else
            {
                mapType[i] = 0;
            }
        }
    }
}

public struct MapCreate2 : IJob
{
    public NativeArray<int> mapType;
    public void Execute()
    {
        for (int i = 0; i < mapType.Length; i++)
        {
            // Limiting anchors to columns 0–5 and indices below 48 keeps i + 18 inside a 64-cell
            // array.
            if (mapType[i] == 0 && i % 8 <= 5 && i < 48)
            {
                int rangenumber = Random.Range(0, 100);
                if (rangenumber >= 65 && rangenumber < 75 && mapType[i + 1] <= 1 && mapType[i + 2] <= 1 && mapType[i + 8] <= 1
                    && mapType[i + 8 + 1] <= 1 && mapType[i + 8 + 2] <= 1 && mapType[i + 16] <= 1
                    && mapType[i + 16 + 1] <= 1 && mapType[i + 16 + 2] <= 1)
                {
                    mapType[i] = 2;

                    mapType[i + 1] = 5;
                    mapType[i + 2] = 5;
                    mapType[i + 8] = 5;
                    mapType[i + 8 + 1] = 5;
                    mapType[i + 8 + 2] = 5;
                    mapType[i + 16] = 5;
                    mapType[i + 16 + 1] = 5;
                    mapType[i + 16 + 2] = 5;
                }
            }
        }
    }
}

public struct MapCreate3 : IJob
{
    public NativeArray<int> mapType;
    public void Execute()
    {
        for (int i = 0; i < mapType.Length; i++)
        {
            if (mapType[i] == 0 && i % 8 <= 5 && i < 48)
            {
                int rangenumber = Random.Range(0, 100);
                // Fridge pass with values 75–82, run after MapCreate2 so it sees the 5s that pass
                // wrote and skips those areas.
                if (rangenumber >= 75 && rangenumber < 83 && mapType[i + 1] <= 1 && mapType[i + 2] <= 1 && mapType[i + 8] <= 1
                    && mapType[i + 8 + 1] <= 1 && mapType[i + 8 + 2] <= 1 && mapType[i + 16] <= 1
                    && mapType[i + 16 + 1] <= 1 && mapType[i + 16 + 2] <= 1)
                {
                    mapType[i] = 3;

                    mapType[i + 1] = 6;
                    mapType[i + 2] = 6;
                    mapType[i + 8] = 6;
                    mapType[i + 8 + 1] = 6;
                    mapType[i + 8 + 2] = 6;
                    mapType[i + 16] = 6;
                    mapType[i + 16 + 1] = 6;
                    mapType[i + 16 + 2] = 6;
                }
            }
        }
    }
}

public struct MapCreate4 : IJob
{
    public NativeArray<int> mapType;
    public void Execute()
    {
        for (int i = 0; i < mapType.Length; i++)
        {
            // Cells at 0 or below become boxes when the roll is 83–87 (5 in 100).
            if (mapType[i] <= 0)
            {
                int rangenumber = Random.Range(0, 100);
                if (rangenumber >= 83 && rangenumber < 88)
                {
                    mapType[i] = 4;
                }
            }
        }
    }
}
