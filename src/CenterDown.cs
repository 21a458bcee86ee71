/*
 * Scrolls a UI row down by 2 units each fixed step and removes it once it is empty. The first time
 * its anchored y drops below -340, the row marks itself as passed and, for nochanllenge rows,
 * broadcasts Event_Down; after that, losing its last child destroys it. The bomb-all and stop-map
 * events instead flag the row for destruction as soon as it has no children. The row adds itself
 * to MainData's List_CenterDown on every enable and leaves that list only when destroyed.
 */
using UnityEngine;

public class CenterDown : MonoBehaviour
{
    /// <summary>
    /// Set once the row has passed -340, so Event_Down fires only once per enable; it is reset to
    /// false in OnEnable.
    /// </summary>
    private bool iscreat;
    public E_Down _Down;
    bool destroyWhenEmpty = false;

    private void OnEnable()
    {
        iscreat = false;
        EventCenter.AddListener(EGameEvet.Event_BoomAllEnemy, SetDestroyWhenEmpty);
        EventCenter.AddListener(EGameEvet.StopMap, SetDestroyWhenEmpty);
        SingLeton<MainData>.Instance.List_CenterDown.Add(transform);
    }

    private void OnDisable()
    {
        // The listeners go with the row, so a destroyed or hidden row is not called back.
        EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, SetDestroyWhenEmpty);
        EventCenter.RemoveListener(EGameEvet.StopMap, SetDestroyWhenEmpty);
    }

    private void FixedUpdate()
    {
        transform.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, _Down == E_Down.nochanllenge ? 2 : 2);
        if (transform.GetComponent<RectTransform>().anchoredPosition.y < -340 && !iscreat)
        {
            iscreat = true;
            if (_Down == E_Down.nochanllenge)
            {
                EventCenter.Broadcast(EGameEvet.Event_Down);
            }
        }

        if (this.transform.childCount == 0 && iscreat)
        {
            Destroy(transform.gameObject);
        }
    }

    private void SetDestroyWhenEmpty()
    {

        try
        {
            Debug.Log(transform.GetComponent<RectTransform>().anchoredPosition.y);
        }
        catch (System.Exception e)
        {
        }

        destroyWhenEmpty = true;
    }

    private void Update()
    {
        if (destroyWhenEmpty && gameObject.transform.childCount <= 0)
        {
            Destroy(transform.gameObject);
        }
    }

    private void OnDestroy()
    {
        SingLeton<MainData>.Instance.List_CenterDown.Remove(transform);
    }
}
