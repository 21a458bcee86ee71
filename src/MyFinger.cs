using UnityEngine;

/// <summary>
/// 一根手指的触摸状态，id 为 -1 表示没有按下；由 TouchSys 每帧刷新
/// </summary>
public class MyFinger
{
    public int id = -1;
    public Touch touch;

    /// <summary>
    /// 一开始就有，机甲在 TouchSys 启动前也能读 Fingers[0]
    /// </summary>
    public static MyFinger[] Fingers = { new MyFinger(), new MyFinger(), new MyFinger(), new MyFinger(), new MyFinger() };
}
