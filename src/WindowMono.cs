/*
 * Gives a window's MainPanel and its MaskBG child their own Canvas sorting, both at sortLayerInt,
 * so they stop inheriting the parent canvas order.
 */
using UnityEngine;
using DG.Tweening;


public class WindowMono : MonoBehaviour
{

    public GameObject MainPanel;

	public int sortLayerInt;

	private GameObject MaskBG;

  

    /// <summary>
    /// MaskBG is found by child name and given a Canvas only on the first call; a missing child
    /// throws.
    /// </summary>
    void InitMainPanel()
    {
        if (MainPanel != null)
            MainPanel.GetComponent<Canvas>().overrideSorting = true;
        if (MainPanel != null)
            MainPanel.GetComponent<Canvas>().sortingOrder = sortLayerInt;
        if (MaskBG == null)
        {
            MaskBG = transform.Find("MaskBG").gameObject;
            MaskBG.AddComponent<Canvas>();
        }
        if (MaskBG != null)
            MaskBG.GetComponent<Canvas>().overrideSorting = true;
        if (MaskBG != null)
            MaskBG.GetComponent<Canvas>().sortingOrder = sortLayerInt;
    }
}
