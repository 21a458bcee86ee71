/*
 * Once OnInit has run, Update rebuilds MyFinger.Fingers every frame. Each slot is cleared to id
 * -1, the first touchCount slots take Input's touches, and only touches that are not ending or
 * cancelled keep their fingerId. With no touches, a held left mouse button fills slot 0 with id 0
 * at the mouse position. Ison tests a screen point against the GameMap rect, caching that
 * RectTransform once it is found, and GetWorldPos converts a screen point through the main camera.
 */
using UnityEngine;

/// <summary>
/// 触摸系统：每帧把 Input 的触摸（编辑器里是鼠标左键）写进 MyFinger.Fingers，
/// 按在敌人地图区域内时机甲朝手指方向瞄准
/// </summary>
public class TouchSys : MonoSingleton<TouchSys>
{
    private bool isInit;
    private RectTransform area;

    public void OnInit()
    {
        isInit = true;
    }

    void Update()
    {
        if (!isInit)
        {
            return;
        }
        int count = Input.touchCount;
        for (int i = 0; i < MyFinger.Fingers.Length; i++)
        {
            MyFinger finger = MyFinger.Fingers[i];
            // Cleared every frame so that a lifted finger reads as id -1.
            finger.id = -1;
            // Touches beyond Fingers.Length are ignored.
            if (i < count)
            {
                finger.touch = Input.GetTouch(i);
                // 抬起的那一帧已经不算按下
                if (finger.touch.phase != TouchPhase.Ended && finger.touch.phase != TouchPhase.Canceled)
                {
                    finger.id = finger.touch.fingerId;
                }
            }
        }
        if (count == 0 && Input.GetMouseButton(0))
        {
            Touch touch = new Touch();
            touch.position = Input.mousePosition;
            MyFinger.Fingers[0].touch = touch;
            // The mouse counts as finger 0 in the first slot.
            MyFinger.Fingers[0].id = 0;
        }
    }

    /// <summary>
    /// 屏幕点是否在瞄准区域（主界面的敌人地图 TestMap.MapPath）内
    /// </summary>
    public bool Ison(Vector2 screenPos)
    {
        if (area == null)
        {
            GameObject map = GameObject.Find(TestMap.MapPath);
            if (map == null)
            {
                return false;
            }
            // Found once, then reused on later calls.
            area = map.GetComponent<RectTransform>();
        }
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(area, screenPos, Camera.main, out local);
        // The test is centred and uses sizeDelta, so it holds for a centre pivot; e.g. a 1080 ×
        // 1040 map accepts local points within ±540 and ±520.
        return Mathf.Abs(local.x) <= area.sizeDelta.x / 2 && Mathf.Abs(local.y) <= area.sizeDelta.y / 2;
    }

    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
    }
}
