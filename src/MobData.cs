/*
 * Describes one mob type as an asset: prefab, sprites, animation, audio, tap health, awards, spawn
 * weights, and pickaxe, event and biome affinities. The asset also tracks the mob objects spawned
 * from it. Summon instantiates the prefab, hands it this data and the position and rotation
 * arrays, and records it. CleanUpMob drops one record without destroying the object. ClearMob
 * destroys every recorded object and empties the list. IsMobActive reports whether any record
 * remains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "PickCrafter/MobData")]
public class MobData : ScriptableObject
{
    public MobType MobType;
    public GameObject MobPrefab;
    public Sprite MobIcon;
    public Sprite[] MobDefaultTexture;
    public Sprite[] MobHitTexture;
    public MobAnimationType MobAnimation;
    public bool ShouldRotate;
    public float Duration;
    public float SpinSpeed;
    public float ShowTimeWave;
    public AnimationClip[] AnimationClips;

    public AudioClip [] IntroEffect;
    public AudioClip [] HitEffects;
    public AudioClip FailEffect;
    public AudioClip FailFadeOutEffect;
    public AudioClip DeathEffect;
    public AudioClip EndExplosionEffect;
    public float ScreenYRangePercent;
    
    public Color HitColor;
    public Color DefaultColor;
    
    public int TapHealthPerWave;
    public int TotalTapHealth;
    public bool ShouldAwardCurrency;
    public List<BlockIndexQuantityMap> BlockTypeAward;

    public int BaseMobWeight;
    public int BaseMobLuckWeight;

    /// <summary>
    /// Runtime-only weight that is not saved with the asset; code elsewhere sets it.
    /// </summary>
    [NonSerialized]
    public int CurrentMobWeight;

    public List<Pickaxe> PickaxeWeakAgainst = new List<Pickaxe>();
    public List<MobType> MobsReplaced = new List<MobType>();

    public bool AvailableDuringEventOnly;
    public List<SpecialEvent> SpecialEventAffinities;
    public GameObject EndEffect;
    public bool SpawnEndEffectAtHit;
    private Vector3 StartRotation;

    public List<Biomes> BiomeAffinities;

    /// <summary>
    /// Lives on the asset instance, so every holder of this MobData sees the same list. Entries
    /// leave only through CleanUpMob or ClearMob.
    /// </summary>
    private List<GameObject> GameObjectMobs = new List<GameObject>();

    public void Summon(Vector3[] startPositionRanges, Vector3[] endPositionRanges,
                                        Vector3[] ScreenSpawnRotations)
    {
        GameObject mobGO = GameObject.Instantiate(MobPrefab);
        GameObjectMobs.Add(mobGO);
        MobGameObject mgMob = mobGO.GetComponent<MobGameObject>();
        mgMob.MobDataToUse = this;
        // Assigns the same List reference, so later edits to PickaxeWeakAgainst are visible to the
        // spawned mob.
        mgMob.PickaxesWeakAgainst = PickaxeWeakAgainst;

        mgMob.startPositionRanges = startPositionRanges;
        mgMob.endPositionRanges = endPositionRanges;
        mgMob.StartRotationAngles = ScreenSpawnRotations;
    }

    public void ClearMob()
    {
        foreach (GameObject mobGOriginal in GameObjectMobs)
        {
            GameObject.Destroy(mobGOriginal);
        }

        GameObjectMobs.Clear();
    }

    /// <summary>
    /// Only forgets the object; destroying it is left to the caller. Passing an untracked object
    /// does nothing.
    /// </summary>
    public void CleanUpMob(GameObject mobGameObject)
    {
        if(GameObjectMobs.Contains(mobGameObject))
        {
            GameObjectMobs.Remove(mobGameObject);
        }
    }

    /// <summary>
    /// True while at least one spawned object is still recorded, whether or not it has been
    /// destroyed elsewhere.
    /// </summary>
    public bool IsMobActive()
    {
        if(GameObjectMobs.Count > 0)
        {
            return true;
        }
        return false;
    }
}
