using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The prestige effect (prefab "Prefabs/Biomes/PrestigeEffect"): it plays for duration seconds,
/// then calls back whoever spawned it and removes itself.
/// </summary>
public class PrestigeEffectScript : MonoBehaviour
{
    public Action callback;
    public float duration = 2f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(duration);
        if (callback != null)
        {
            callback();
        }
        Destroy(gameObject);
    }
}
