/*
 * Drives a guide overlay made of a full-screen dimming mask on its own canvas and a finger pointer
 * that is moved onto a chosen button. Awake builds the mask under the given canvas at sort order
 * 100 and hides both. Open finds the target by path, attaches the finger, optionally raises the
 * target above the mask, and clears that timeline entry's isTODO flag. Clicking the target runs a
 * one-shot handler that strips the added canvas and raycaster and unhooks itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlMask : MonoBehaviour
{
    #region -- 成员变量 --
    //引导Mask
    private GameObject Maskobj;

    public GameObject Finger;

    public Color Maskcolor;

    public Canvas canvas;

    /// <summary>
    /// Holds click handlers keyed by timeline index so that each handler can remove itself from its
    /// button; adding an index that is still present throws.
    /// </summary>
    Dictionary<int, UnityEngine.Events.UnityAction> Dic_evet = new Dictionary<int, UnityEngine.Events.UnityAction>();

    public List<TimeLine> lines;

    void Awake()
    {
        if (Maskobj == null)
        {
            Maskobj = new GameObject();
        }

        Maskobj.name = "NoviceGuideMask";
        Maskobj.transform.SetParent(canvas.transform);

        Maskobj.AddComponent<Canvas>().overrideSorting = true;

        Maskobj.GetComponent<Canvas>().sortingOrder = 100;

        Maskobj.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        Maskobj.GetComponent<RectTransform>().anchorMax = Vector2.one;
        Maskobj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Maskobj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        // The raycaster lets the mask catch clicks, which blocks the UI beneath it.
        Maskobj.AddComponent<GraphicRaycaster>();

        Maskobj.AddComponent<Image>().color = Maskcolor;

        Finger.SetActive(false);
        Maskobj.SetActive(false);
    }

    private void OpenMask(int i, bool issortset = true)
    {
        Open(lines[i].path, i, issortset);
    }

    public void SetActiveFalse()
    {
        Finger.SetActive(false);
        Maskobj.SetActive(false);
    }

    public void Open(string path, int i, bool issortset = true)
    {
        GameObject targetobj;
        targetobj = GameObject.Find(path);
        if (targetobj == null)
        {
            return;
        }

        SetTarget(targetobj.transform, i, issortset);

        Maskobj.SetActive(issortset);
        lines[i].isTODO = false;
    }

    private void FixedUpdate()
    {
        OpenTimeLine();
    }

    private void OpenTimeLine()
    {
    }

    public void SetTarget(Transform targettrans, int s, bool issortset = true)
    {
        Finger.gameObject.SetActive(true);
        Finger.transform.SetParent(targettrans.transform);
        Finger.transform.localPosition = Vector3.zero;

        if (issortset)
        {
            Maskobj.SetActive(true);
            // Giving the target its own canvas at order 200, plus a raycaster, draws it above the
            // mask at 100 and keeps it clickable.
            targettrans.gameObject.AddComponent<Canvas>();
            targettrans.gameObject.AddComponent<GraphicRaycaster>();
            targettrans.gameObject.GetComponent<Canvas>().overrideSorting = true;
            targettrans.gameObject.GetComponent<Canvas>().sortingOrder = 200;
        }

        Transform targettransButton = targettrans;
        int index = s;
        // The handler captures the target and its index; removing its entry from Dic_evet lets the
        // same index be set again later.
        UnityEngine.Events.UnityAction ia = () =>
        {
            Destroy(targettransButton.GetComponent<GraphicRaycaster>());
            Destroy(targettransButton.GetComponent<Canvas>());
            targettrans.gameObject.GetComponent<Button>().onClick.RemoveListener(Dic_evet[index]);
            Dic_evet.Remove(index);
        };

        Dic_evet.Add(s, ia);
        targettrans.gameObject.GetComponent<Button>().onClick.AddListener(Dic_evet[s]);
    }

    #endregion
}
