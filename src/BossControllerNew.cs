/*
 * Tracks progress toward summoning a boss and runs each boss fight from spawn to cleanup. Block
 * breaks in the top unlocked biome fill a capped counter, and a repeating timer counts down a
 * summon delay in seconds. SummonBoss checks both, then picks the next summonable entry from a
 * rotation list and spawns its prefab in a coroutine. FinishBoss removes the boss, resets the
 * counters and, on success, grants rewards and advances the rotation. Counters, the rotation and
 * the singleton are static, so Awake must run before the static methods are used; LoadFromSave and
 * UpdateBossList can overwrite that state later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentetix;
using Sirenix.OdinInspector;
using UnityEngine;

public class BossControllerNew : MonoBehaviour
{
    /// <summary>
    /// Raised after the spawned boss's StartBoss runs, and again on demand by SendBossStartEvent.
    /// </summary>
    public static event Action<BossScript> OnBossStart;
    /// <summary>
    /// Raised by FinishBoss for both outcomes, with the boss type and whether the fight succeeded.
    /// </summary>
    public static event Action<BossType, bool> OnBossCompleted;
    /// <summary>
    /// Raised by OnWallBreak after each counted break, even when the counter was already at its
    /// cap.
    /// </summary>
    public static event Action OnBossBlockIncrease;
    /// <summary>
    /// Raised by OnTimerEvent only when the clamped countdown actually changed.
    /// </summary>
    public static event Action OnBossSummonTimerChange;
    /// <summary>
    /// Raised when a block breaks in a biome that is neither the top unlocked one nor special;
    /// nothing is counted then.
    /// </summary>
    public static event Action OnBossProgressWrongBiome;
    /// <summary>
    /// Raised whenever BossIsReady changes in either direction, not only when it becomes true.
    /// </summary>
    public static event Action OnBossReady;


    /// <summary>
    /// Set by the first Awake; a later copy destroys its own GameObject and leaves this unchanged.
    /// </summary>
    private static BossControllerNew _instance;

    public static BossControllerNew Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// True from the start of summonBoss until FinishBoss or a failed spawn; while true BossIsReady
    /// is false.
    /// </summary>
    private static bool _bossActive;

    public static bool BossActive
    {
        get { return _bossActive; }
        set { _bossActive = value; }
    }

    /// <summary>
    /// Key shared by StartTimer and StopTimer so both address the same TimerController entry.
    /// </summary>
    private static string BossTimer = "BOSS_TIMER";


    /// <summary>
    /// Counted block breaks, capped at BossBlockRequirement by OnWallBreak and set to 0 after a
    /// spawn or a finished fight.
    /// </summary>
    public static int blocksForSummon { get; private set; }

    /// <summary>
    /// Seconds left before a summon is allowed; OnTimerEvent lowers it by one per tick and never
    /// below zero.
    /// </summary>
    public static int bossSummonTimerRemaining { get; private set; }

    /// <summary>
    /// Rotation position; it is taken modulo the list count where it is read, so it may grow past
    /// the list length.
    /// </summary>
    public static int BossSummonIndex { get; private set; }

    [SerializeField]
    private BossScript CurrentBossSpawned;

    [SerializeField]
    public BossToBlockMap[] mappings;
    /// <summary>
    /// Filled lazily by GetBossData; summonBoss reads it directly after GetBossData has loaded the
    /// same boss.
    /// </summary>
    private Dictionary<BossType, BossData> _bossDataCollection = new Dictionary<BossType, BossData>();

    private static BossDataStructVO s_bossServerData;

    private void Awake()
    {
        // The duplicate check returns before the statics below are set, so a second copy can't
        // reset live progress.
        if (_instance != null)
        {
            Destroy(gameObject);
            return ;
        }
        else
        {
            _instance = this;
        }
        BossRotationList = new List<BossType>() { BossType.BoleMole, BossType.Riptide, BossType.Meatloaf, BossType.GORG, BossType.Witch, };
        blocksForSummon = 0;
        // The countdown starts full, so a fresh session waits the base time before the first
        // summon.
        bossSummonTimerRemaining = GameBalance.gameBalance.BossTimerBase;
    }

    private void Start()
    {
        // Removing before adding keeps each handler attached at most once.
        BlockLevelManager.Instance.OnBlockBreak -= OnWallBreak;
        BlockLevelManager.Instance.OnBlockBreak += OnWallBreak;
        PFServerTime.OnPFServerTimeUpdated -= UpdateBossList;
        PFServerTime.OnPFServerTimeUpdated += UpdateBossList;

        StartTimer();
    }

    private void OnDestroy()
    {
        // Only the registered instance unsubscribes; a destroyed duplicate never subscribed in the
        // first place.
        if (_instance != this)
        {
            return;
        }
        BlockLevelManager.Instance.OnBlockBreak -= OnWallBreak;
        PFServerTime.OnPFServerTimeUpdated -= UpdateBossList;
    }

    /// <summary>
    /// True if any mapping for block b names a boss in the current rotation; with no instance it
    /// returns true.
    /// </summary>
    public static bool IsBossInRotationByBlock(BlockIndex b)
    {
        if (null == Instance)
        {
            return true;
        }

        for (int i = 0; i < Instance.mappings.Length; i++)
        {
            if (Instance.mappings[i].block == b && BossRotationList.Contains(Instance.mappings[i].boss))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A failed load caches null, so a missing asset is not retried and every later call returns
    /// null for that type.
    /// </summary>
    public static BossData GetBossData(BossType b)
    {
        if (!Instance._bossDataCollection.ContainsKey(b))
        {
            BossData data = Resources.Load("ScriptableObjects/BossData/" + b.ToString()) as BossData;
            Instance._bossDataCollection.Add(b, data);
        }
        return Instance._bossDataCollection[b];
    }


    /// <summary>
    /// Cost is (prestige PPS + accumulated PPS of the top biome) × remaining seconds; for example
    /// (50 + 150) × 30 = 6000, and 0 once the timer has run out.
    /// </summary>
    public static double GetBossResetPickCost()
    {
        double currentPPS = PickSyncController.TotalPPSForPrestige(PrestigeController.Level);
        double accumPPS = PickSyncController.TotalAccumulatedPPSForBiome(BiomeController.TopBiomeUnlocked());
        double totalPPS = accumPPS + currentPPS;
        return totalPPS * ((double)bossSummonTimerRemaining);
    }

    public BossScript GetCurrentBoss()
    {
        return CurrentBossSpawned;
    }

    public void StartTimer()
    {
        TimerController.AddStartTimer(BossTimer, 0f, 1f, true, OnTimerEvent);
    }

    public void StopTimer()
    {
        TimerController.Stop(BossTimer);
    }

    public static bool BossIsReady()
    {
        // All three must hold: no active boss, enough counted blocks, and the countdown at zero.
        return !BossActive && blocksForSummon >= BossBlockRequirement() && bossSummonTimerRemaining <= 0;
    }

    public static int BossBlockRequirement()
    {
        // The full requirement applies once the boss tutorial is off, after any prestige, or past
        // Plain; otherwise the smaller tutorial count is used.
        bool isTut = !TutorialController.IsTutorialEnabled(TutorialType.FTE10_boss) || PrestigeController.Level > 0 || BiomeController.TopBiomeUnlocked() > Biomes.Plain;
        return isTut ? GameBalance.gameBalance.BossBlockRequirement : GameBalance.gameBalance.tutBlocksRequiredForBoss;
    }

    /// <summary>
    /// Replaced as a whole by UpdateBossList; the order sets which boss each BossSummonIndex value
    /// selects.
    /// </summary>
    public static List<BossType> BossRotationList;
    /// <summary>
    /// Last readiness seen by OnTimerEvent, so OnBossReady fires on changes only.
    /// </summary>
    private static bool BossWasReady = false;

    public static bool CanSummonBoss(BossType boss)
    {
        // The Witch can only be summoned once Cave is unlocked; every other boss can
        // always be summoned.
        bool CanSummon = (!(boss == BossType.Witch) || BiomeController.TopBiomeUnlocked() >= Biomes.Cave);
        return CanSummon;
    }

    public static void SummonBoss()
    {
        // The count check comes before the modulo below, which an empty list would make throw.
        if (!BossIsReady() || BossRotationList.Count < 1)
        {
            return;
        }

        int index = BossSummonIndex % BossRotationList.Count;
        BossType boss = BossRotationList[index];
        // Skips bosses that can't be summoned yet. If none in the list qualify, no boss is
        // summoned.
        int tries = 0;
        while (!CanSummonBoss(boss) && tries++ < BossRotationList.Count)
        {
            index = (index + 1) % BossRotationList.Count;
            boss = BossRotationList[index];
        }
        // The loop can run out of tries while still on a blocked boss, so the result is checked
        // again.
        if (!CanSummonBoss(boss))
        {
            return;
        }

        SummonBoss(boss);
    }

    /// <summary>
    /// Needs a non-empty rotation. Unlike SummonBoss it writes the skipped-to position back to
    /// BossSummonIndex, first reducing it modulo the count.
    /// </summary>
    public static BossType GetNextBossType()
    {
        int index = BossSummonIndex % BossRotationList.Count;
        BossType boss = BossRotationList[index];
        BossSummonIndex = index;
        int tries = 0;
        while (!CanSummonBoss(boss) && tries++ < BossRotationList.Count)
        {
            BossSummonIndex = (BossSummonIndex + 1) % BossRotationList.Count;
            boss = BossRotationList[BossSummonIndex];
        }

        return boss;
    }

    public static BossData GetNextBossData()
    {
        BossType boss = GetNextBossType();
        return GetBossData(boss);
    }

    /// <summary>
    /// Spawns the given boss without the BossIsReady or rotation checks; Instance must exist to run
    /// the coroutine.
    /// </summary>
    public static void SummonBoss(BossType boss)
    {
        Instance.StartCoroutine(Instance.summonBoss(boss));
    }

    public IEnumerator summonBoss(BossType boss)
    {
        // Set first, so readiness reads false and a second summon is refused while the spawn is
        // pending.
        BossActive = true;

        UIScreenManager.Instance.BackToRoot();

        ResourceManager.mainGUI.returnToDefaultGUI();

        mainGUI.ToggleGUIState(mainGUI.GUIState.BossEvent, true);
        // The "Boss" click-block source is released again in FinishBoss.
        UIScreenManager.Instance.RegisterClickBlockSource("Boss");
        MobControllerNew.ClearAllMobs();
        GameObject spawnedBossGO = Instantiate(GetBossData(boss).BossPrefab) as GameObject;
        // The spawned object's BossScript is looked up only after the end of the frame.
        yield return new WaitForEndOfFrame();
        _instance.CurrentBossSpawned = spawnedBossGO.GetComponentInChildren<BossScript>();
        if (_instance.CurrentBossSpawned)
        {
            // The cache entry exists because GetBossData(boss) loaded it for the Instantiate call
            // above.
            _instance.CurrentBossSpawned.StartBoss(_instance._bossDataCollection[boss]);
            if (OnBossStart != null)
            {
                OnBossStart(_instance.CurrentBossSpawned);
            }
            // Block progress is consumed only when a BossScript was found and started.
            blocksForSummon = 0;
        }
        else
        {
            if (spawnedBossGO != null)
            {
                Destroy(spawnedBossGO);
            }
            // Without a BossScript the spawn is undone and the controller is no longer marked
            // active.
            BossActive = false;
        }
    }

    public void SendBossStartEvent()
    {
        // Does nothing when no boss is currently spawned.
        if (_instance.CurrentBossSpawned && OnBossStart != null)
        { 
            OnBossStart(_instance.CurrentBossSpawned);
        }
    }

    public static void PauseTimer()
    {
        // Stopping keeps bossSummonTimerRemaining, so ResumeTimer continues from the same value.
        Instance.StopTimer();
    }

    public static void ResumeTimer()
    {
        Instance.StartTimer();
    }


    public void FinishBoss(BossScript bScript)
    {
        // Calls for any boss other than the current one are ignored.
        if(CurrentBossSpawned == bScript)
        {
            // Data and outcome are read before the boss's GameObject is destroyed below.
            BossData bData = bScript.BossDataObj;
            bool success = bScript.Success;

            Destroy(_instance.CurrentBossSpawned.gameObject);
            CurrentBossSpawned = null;

            mainGUI.ToggleGUIState(mainGUI.GUIState.BossEvent, false);
            UIScreenManager.Instance.UnregisterClickBlockSource("Boss");

            BossActive = false;
            blocksForSummon = 0;
            // On failure neither the timer nor the index changes, so the same boss comes next once
            // blocks are counted again.
            if (success)
            {
                // Grants the BossPPSBoost status effect with the value 1800 for the timed boost.
                StatusEffectController.SetStatusEffect(StatusSource.BossPPSBoost, 1800f, true);

                var chestAnim = ChestController.instance.StartChestOpen(bData.ChestToAward, false, false);
                // The trophy check runs only after the chest animation calls back.
                chestAnim.Callback = () => ShowTrophyAward(bData);

                bossSummonTimerRemaining = GameBalance.gameBalance.BossTimerBase;
                BossSummonIndex++;
            }
            Analytics.LogBossKill(success, bData.BossType, bData.BossRecord);
            if(OnBossCompleted != null)
            {
                OnBossCompleted(bData.BossType, success);
            }
        }
    }

    public void ShowTrophyAward(BossData bData)
    {
        if (bData.HasTrophy == true)
        {
            TrophyController.BossWinCompleted(bData);
        }
    }

    /// <summary>
    /// Builds HH:mm:ss by starting at max seconds and subtracting elapsed = max − remaining. For
    /// example, a base of 3600 with 900 left gives 3600 − 2700 = 900, shown as 00:15:00. HH is hour
    /// of day, so values of a day or more wrap.
    /// </summary>
    public static string GetSummonTimerString()
    {
        int maxSecs = GameBalance.gameBalance.BossTimerBase;
        int currRemainingSecs = bossSummonTimerRemaining;

        TimeSpan ts = new TimeSpan(0, 0, (maxSecs - currRemainingSecs));
        System.DateTime dt = new System.DateTime();
        dt = dt.AddSeconds(maxSecs);
        if(ts.Ticks <= dt.Ticks)
        {
            dt = dt.Subtract(ts);
        }
        string timeStr = dt.ToString("HH:mm:ss");
        return timeStr;
    }

    public static void ResetTimer()
    {
        // The count is zeroed before OnTimerEvent reads it, so OnBossSummonTimerChange does not
        // fire; only the readiness check can raise OnBossReady.
        bossSummonTimerRemaining = 0;
        OnTimerEvent();
    }

    public static void Reset()
    {
        // No events are raised; the next boss is the first in the rotation and the delay is zero.
        blocksForSummon = 0;
        bossSummonTimerRemaining = 0;
        BossSummonIndex = 0;
    }

    public static void LoadFromSave(int bossBlocks, int bossTimer, int bossSummons)
    {
        // Values are stored as given, with no clamping and no events.
        blocksForSummon = bossBlocks;
        bossSummonTimerRemaining = bossTimer;
        BossSummonIndex = bossSummons;
    }

    public static void UpdateTimerFromResume(DateTime lastResume)
    {
        // Whole seconds since lastResume are subtracted, floored at zero; a lastResume in the
        // future counts as no time. For example, 600 left and 250.7 s elapsed gives 350.
        int timeElapsed = 0;
        DateTime utcNow = UnbiasedTime.Instance.UtcNow();
        if( utcNow > lastResume )
        {
            timeElapsed = (int)(utcNow.Subtract(lastResume).TotalSeconds);
        }
        bossSummonTimerRemaining = Mathf.Max(0, bossSummonTimerRemaining - timeElapsed);
    }

    public static void UpdateBossList()
    {
        // Uses the first season whose [startDate, endDate) window holds the current Unix time and
        // yields at least one parsable name, otherwise the default list. Names parse
        // case-insensitively; unknown ones are skipped. If nothing parses or an exception is
        // thrown, the current rotation stays.
        if (!string.IsNullOrEmpty(GameData.bossQueueList))
        {
            try
            {

                BossDataStructVO bossData = new BossDataStructVO();
                bossData.DeserializeFromJSON(GameData.bossQueueList);
                if (bossData != null)
                {
                    DateTime currentTime = DateTime.UtcNow;
                    // Estimated server time is used once PFServerTime is initialised, otherwise
                    // device UTC.
                    if (PFServerTime.TimeInitalized)
                    {
                        currentTime = PFServerTime.CurrentEstimatedServerDateTime;
                    }
                    long currentUnixTime = Common.ToUnixTime(currentTime);
                    List<BossType> seasonRotationList = new List<BossType>();
                    // first check seasonal
                    for (int i = 0; i < bossData.BossSeason.Count; i++)
                    {
                        BossSeasonDataVO seasonData = bossData.BossSeason[i];
                        if (currentUnixTime >= seasonData.startDate && currentUnixTime < seasonData.endDate)
                        {
                            for (int j = 0; j < seasonData.BossRotation.Length; j++)
                            {
                                try
                                {
                                    BossType boss = (BossType)Enum.Parse(typeof(BossType), seasonData.BossRotation[j], true);
                                    seasonRotationList.Add(boss);
                                }
                                catch
                                {
                                }
                            }
                            if (seasonRotationList.Count > 0)
                            {
                                BossRotationList = seasonRotationList;
                                return;
                            }
                        }
                    }
                    seasonRotationList.Clear();
                    // default list
                    for (int k = 0; k < bossData.BossRotationDefault.Length; k++)
                    {
                        try
                        {
                            BossType boss = (BossType)Enum.Parse(typeof(BossType), bossData.BossRotationDefault[k], true);
                            seasonRotationList.Add(boss);
                        }
                        catch
                        {
                        }
                    }
                    if (seasonRotationList.Count > 0)
                    {
                        BossRotationList = seasonRotationList;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    private static void OnWallBreak( BlockIndex index )
    {
        // Breaks count only once the countdown reaches zero, so blocks broken during the delay are
        // lost.
        if (!TutorialController.BossEnabled())
        {
            return;
        }

        if (bossSummonTimerRemaining > 0)
        {
            return;
        }

        Biomes topmostBiome = BiomeController.TopBiomeUnlocked();
        bool IsSpecial = BiomeController.IsBiomeSpecialNonCannon(BiomeController.CurrentBiome.biomeLocation);
        if (BiomeController.CurrentBiome.biomeLocation != topmostBiome && !IsSpecial)
        {
            if (OnBossProgressWrongBiome != null)
            {
                OnBossProgressWrongBiome();
            }
            return;
        }

        blocksForSummon++;
        // For example, with a requirement of 100 and a count of 100, the increment gives 101 and
        // the clamp returns it to 100.
        blocksForSummon = Mathf.Min( blocksForSummon, BossBlockRequirement() );

        if( OnBossBlockIncrease != null )
            OnBossBlockIncrease();
    }

    static void OnTimerEvent()
    {
        // For example, 1 becomes 0 and fires the change event; 0 becomes −1, is clamped back to 0
        // and fires nothing.
        int prevTime = bossSummonTimerRemaining;

        bossSummonTimerRemaining--;
        bossSummonTimerRemaining = Mathf.Max(0, bossSummonTimerRemaining);

        if (prevTime != bossSummonTimerRemaining)
        {
            if (OnBossSummonTimerChange != null)
                OnBossSummonTimerChange();
        }

        if (BossIsReady() != BossWasReady)
        {
            BossWasReady = BossIsReady();
            if (OnBossReady != null)
            {
                OnBossReady();
            }
        }
    }

    private void DataValidation()
    {
        // Loads each BossType's asset by the same Resources path that GetBossData uses.
        foreach (BossType type in Enum.GetValues(typeof(BossType)))
        {
            BossData data = Resources.Load("ScriptableObjects/BossData/" + type.ToString()) as BossData;

            if (data == null)
            {

            }
        }
    }
}
