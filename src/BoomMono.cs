/*
 * Pooled explosion effect: each time it is enabled it resets its PDUnity player, and 0.8 s later
 * it returns itself to the pool through a one-frame coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using SeventyOneSquared;
using UnityEngine;

public class BoomMono : MonoBehaviour
{
    
    private void OnEnable()
    {
        Invoke("DestroyBoom", 0.8f);
        transform.GetComponent<PDUnity>().reset();
    }


    void DestroyBoom()
    {
        StartCoroutine(DestorAsny());
    }

    IEnumerator DestorAsny()
    {
        GameObjectManager.DestroyGameObjectByPool(gameObject);
        yield return null;
    }
}
