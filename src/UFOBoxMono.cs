/*
 * Flies a clickable gift across the screen. Start places it just past the left edge and tweens it
 * over FlyTime to the mirror point on the right, destroying it when done. A click opens UFOGiftWnd
 * and destroys it early, and OnDestroy kills the tween so it stops moving a destroyed object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞碟礼盒（Prefabs/UIObj/UFOBox 根节点）：从屏幕左边飞到右边，点中打开 UFOGiftWnd，飞出屏幕就消失
/// </summary>
public class UFOBoxMono : MonoBehaviour
{
    public float FlyTime = 12;
    Tween tween;

    void Awake()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickEvent);
    }

    void Start()
    {
        // Package.InitUFO 已经把它放到 Canvas 下，保留预制体里的高度
        float x = Screen.width / 2 + 200;
        transform.localPosition = new Vector3(-x, transform.localPosition.y, 0);
        tween = transform.DOLocalMoveX(x, FlyTime).OnComplete(() => Destroy(gameObject));
    }

    void OnClickEvent()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<UFOGiftWnd>();
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (tween != null)
        {
            tween.Kill();
        }
    }
}
