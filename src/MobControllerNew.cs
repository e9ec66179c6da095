using System;
using UnityEngine;

/// <summary>
/// The mob system's scene object: rolls for a mob every mobRollInterval seconds, and summons the
/// MobData mobs (asteroids, leaves, the discovery mob) that other scripts ask for. Each mob type's
/// data is the asset at ScriptableObjects/MobData/&lt;MobType&gt;.
/// </summary>
public class MobControllerNew : MonoBehaviour
{
    private const string MOB_ROLL_TIMER = "MOB_ROLL";

    private static MobControllerNew _instance;

    /// <summary>
    /// Lanes across the view: a mob runs from startPositionRanges[i] to endPositionRanges[i],
    /// turned by screenSpawnRotations[i].
    /// </summary>
    public Vector3[] startPositionRanges = { new Vector3(-4f, 2f, 0f), new Vector3(4f, 2f, 0f) };
    public Vector3[] endPositionRanges = { new Vector3(4f, 2.5f, 0f), new Vector3(-4f, 2.5f, 0f) };
    public Vector3[] screenSpawnRotations = { Vector3.zero, new Vector3(0f, 180f, 0f) };

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        float interval = GameBalance.gameBalance.mobRollInterval;
        TimerController.AddStartTimer(MOB_ROLL_TIMER, interval, interval, true, RollForMob);
    }

    void OnDestroy()
    {
        TimerController.StopAndUnsubscribe(MOB_ROLL_TIMER, RollForMob);
        if (_instance == this)
            _instance = null;
    }

    /// <summary>
    /// One roll of mobRollChance; MobController decides which mob fits the biome and whether the
    /// screen allows one now.
    /// </summary>
    void RollForMob()
    {
        if (ResourceManager.MobController.MobIsActive())
            return;

        if (ResourceManager.RollForChance(GameBalance.gameBalance.mobRollChance))
        {
            ResourceManager.MobController.ShowAnyMob();
        }
    }

    public static MobData GetMobData(MobType mobType)
    {
        return Resources.Load<MobData>("ScriptableObjects/MobData/" + mobType);
    }

    public static void SummonMob(MobType mobType, int count = 1)
    {
        MobData mobData = GetMobData(mobType);
        if (mobData == null || _instance == null)
            return;

        for (int i = 0; i < count; i++)
        {
            mobData.Summon(_instance.startPositionRanges, _instance.endPositionRanges, _instance.screenSpawnRotations);
        }
    }

    /// <summary>
    /// Removes every mob on screen: the MobData mobs and the old creepers and flybys.
    /// </summary>
    public static void ClearAllMobs()
    {
        foreach (MobType mobType in Enum.GetValues(typeof(MobType)))
        {
            MobData mobData = GetMobData(mobType);
            if (mobData != null)
                mobData.ClearMob();
        }

        if (ResourceManager.MobController != null)
            ResourceManager.MobController.ClearMobs();
    }

    /// <summary>
    /// Shows up to five icons of the block flying from position into the inventory button; the
    /// blocks themselves are granted by the caller.
    /// </summary>
    public static void BlockDropAnimation(BlockIndex block, int quantity, Vector3 position)
    {
        if (quantity <= 0 || ResourceManager.inventoryPop == null)
            return;

        Sprite icon = BlockLevelManager.BlockDataDict[block].Icon;
        int shown = Mathf.Min(quantity, 5);
        for (int i = 0; i < shown; i++)
        {
            var origin = new Rect(position.x + UnityEngine.Random.Range(-40f, 40f), position.y + UnityEngine.Random.Range(-40f, 40f), 100f, 100f);
            ResourceManager.inventoryPop.TweenIntoPopCanvas(icon, origin, 0.8f, i * 0.1f, LeanTweenType.easeInSine, false, InventoryPop.BUTTONINDEX_INVENTORY);
        }
    }
}
