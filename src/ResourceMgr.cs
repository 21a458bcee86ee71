/*
 * Loads assets from Resources by path and caches each loaded asset under its name. Each request
 * for a GameObject returns a fresh Instantiate of the cached prefab, while any other asset type is
 * passed to the callback as the cached object itself. Async loads run as coroutines on
 * GlobalMonoMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceMgr : SingLeton<ResourceMgr> {

    private Dictionary<string, object> resDic = new Dictionary<string, object>();

    /// <summary>
    /// Drops only the cache; objects already instantiated stay in the scene.
    /// </summary>
    public void Clear()
    {
        resDic.Clear();
    }

    /// <summary>
    /// 加载资源 GameObject
    /// </summary>
    /// <param name="name">资源名称</param>
    /// <param name="LoadOver">属性</param>
    /// <param name="isAsync">属性</param>
    public void LoadRes(string name, System.Action<object> LoadOver = null,bool isAsync = true)
    {
        if (resDic.ContainsKey(name))
        {
            if (resDic[name] is GameObject)
            {
                GameObject go = GameObject.Instantiate(resDic[name] as GameObject);
                if (LoadOver != null)
                    LoadOver(go);
            }else if(LoadOver!=null)
            {
                LoadOver(resDic[name]);
            }
            
        }
        else {

            if (isAsync)
            {
                SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(LoadResAsync(name, LoadOver));
            }
            else
            {
                // Resources.Load returns null for a missing path; that null is cached and passed
                // to LoadOver.
                resDic.Add(name, Resources.Load(name));
                if (resDic[name] is GameObject)
                {
                    GameObject go = GameObject.Instantiate(resDic[name] as GameObject);
                    if (LoadOver != null)
                        LoadOver(go);
                }
                else if (LoadOver != null)
                {
                    LoadOver(resDic[name]);
                }
            }
        }
    }

    private IEnumerator LoadResAsync(string name, System.Action<object> LoadOver)
    {
        ResourceRequest r = Resources.LoadAsync(name);

        yield return r;

        // Two async requests for an uncached name both start loading. This check stops the second
        // one from adding the key again, since Dictionary.Add throws on a duplicate.
        if (!resDic.ContainsKey(name))
        {
            resDic.Add(name, r.asset);
        }

        if (resDic[name] is GameObject)
        {
            GameObject go = GameObject.Instantiate(resDic[name] as GameObject);
            if (LoadOver != null)
                LoadOver(go);
        }
        else if (LoadOver != null)
        {
            LoadOver(resDic[name]);
        }
    }
}
