/*
 * Lets an item image be dragged across its parent panel and dropped onto the package. OnBeginDrag
 * records where the drag started. OnDrag keeps the image under the pointer and refreshes the
 * package's warning light each frame. OnEndDrag asks the package to take the item, recentres it
 * when refused, then saves the package data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemController : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerClickHandler
{
    /// <summary>
    /// 原始父类
    /// </summary>
    [HideInInspector]
    Transform parent;
    Vector2 _startPosition;
    /// <summary>
    /// 处理拖拽移动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 result;
        //UI平移(注：UI平移是根据屏幕实际点（UI的坐标系）变换位置，如何使它无论怎么移动，UI都是在鼠标下)
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.GetComponent<RectTransform>(), eventData.position, Camera.main, out result);
        transform.GetComponent<RectTransform>().anchoredPosition = result;
        // Turns off raycasts on the dragged image so it stops catching pointer hits meant for
        // whatever lies beneath.
        transform.GetComponent<Image>().raycastTarget = false;
        MonoSingleton<Package>.Instance.SetWarnLight(transform);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _startPosition = transform.GetComponent<RectTransform>().anchoredPosition;

        parent = transform.parent;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!MonoSingleton<Package>.Instance.SetItem(transform))
        {
            // A refused drop resets localPosition to zero, the centre of the item's current
            // parent.
            transform.localPosition = Vector3.zero;
        }
        transform.GetComponent<Image>().raycastTarget = true;

        // Saves after every drag, whether or not the drop was accepted.
        MonoSingleton<Package>.Instance.SavePackageData();


    }
    public void OnPointerClick(PointerEventData eventData)
    {

    }
}
