using UnityEngine;

/// <summary>
/// One boss, loaded from Resources/ScriptableObjects/BossData/&lt;BossType&gt;. BossPrefab is the
/// prefab the boss spawns as (in the asset, its Resources path, "Prefabs/Bosses/&lt;BossType&gt;"); a
/// win awards ChestToAward and counts in BossRecord. The boss takes Health taps within TimeLimit
/// seconds (0: no limit) and opens with the chat IntroChat.
/// </summary>
public class BossData : ScriptableObject
{
    public BossType BossType;
    public GameObject BossPrefab;
    public ChestSize ChestToAward;
    public Record BossRecord;
    public bool HasTrophy;
    public int Health;
    public float TimeLimit;
    public string IntroChat;
}
