/*
 * Loads a GameObject asynchronously from Resources and passes a new instance of it to a callback,
 * through a static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesSys : MonoBehaviour
{
    public static ResourcesSys Instance;

    public void Init()
    {
        Instance = this;
    }

    private void Awake()
    {
        // Init and Awake both set Instance, so whichever of them ran last decides it.
        Instance = this;
    }

    public void GetResource(string ResName, System.Action<GameObject> loadOverDo)
    {
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(LoadResources(ResName, loadOverDo));
    }

    private IEnumerator LoadResources(string ResName, System.Action<GameObject> loadOverDo)
    {
        ResourceRequest r = Resources.LoadAsync<GameObject>(ResName);
        yield return r;
        // loadOverDo is invoked without a null check, so callers must supply one.
        loadOverDo(GameObject.Instantiate(r.asset as GameObject));
    }

}
