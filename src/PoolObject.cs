/*
 * Base pooled component whose empty virtual hooks subclasses override for create, fetch, recycle
 * and destroy.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    virtual public void OnCreate()
    {
      
    }
    virtual public void OnFetch()
    {
      
    }
    virtual public void OnRecycle() 
    { 
    
    }
    virtual public void OnObjectDestroy() 
    { 
    }
    public bool SetActive = true;

}
