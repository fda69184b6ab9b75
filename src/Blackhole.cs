using System;
using System.Collections;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// A black hole (layer 16) that holds the enemies it catches for its lifetime, then releases them
/// and goes away.
/// </summary>
public class Blackhole : MonoBehaviour
{
    public float LifeTime = 3f;

    public event Action OnBlackholeRealease;

    void OnEnable()
    {
        StartCoroutine(Release());
    }

    IEnumerator Release()
    {
        yield return new WaitForSeconds(LifeTime);
        if (OnBlackholeRealease != null)
        {
            OnBlackholeRealease();
        }
        OnBlackholeRealease = null;
        EZ_PoolManager.Despawn(transform);
    }
}
