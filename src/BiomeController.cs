/*
 * Tracks the active biome and a global day/night state, and sorts block definitions into per-biome
 * and category lists. SetBiome either switches at once, pointing CurrentBiome at the shared
 * BiomeCollection entry and resetting the block level, or runs a transition effect whose callback
 * calls SetBiome again without the effect. A recurring timer maps the clock hour to day or night,
 * and a change raises DayNightChange, which swaps DawnStone and DuskStone in TwilightForest. Init
 * must set CurrentBiome before SetBiome is first called, since SetBiome reads it directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BiomeController : MonoBehaviour
{
    public static Biome CurrentBiome;
    public static BiomeController Instance; 

    #region DAY NIGHT
    private static TimeOfDay m_CurrentTimeOfDay;
    /// <summary>
    /// The setter raises DayNightChange only when the value changes, so the repeating check does
    /// not swap blocks on every tick.
    /// </summary>
    public static TimeOfDay CurrentTimeOfDay
    {
        get
        {
            return m_CurrentTimeOfDay;
        }

        set
        {
            if (m_CurrentTimeOfDay != value)
            {
                m_CurrentTimeOfDay = value;
                DayNightChange?.Invoke();
            }
        }
    }

    public static event Action DayNightChange;
    /// <summary>
    /// When true, CheckDayNight reports the opposite of what the clock says.
    /// </summary>
    public static bool OverrideOppositeTimeOfDay = false;
    #endregion

    public static event Action BiomeChange;
    private static Block DawnStone, DuskStone;

    #region Biome Collection
    /// <summary>
    /// Each biome has one shared instance. CurrentBiome points at these entries, so state set on
    /// the current biome stays in the dictionary. TwilightForest is the only entry with day/night
    /// enabled.
    /// </summary>
    public static Dictionary<Biomes, Biome> BiomeCollection = new Dictionary<Biomes, Biome>() {
        { Biomes.Plain, new Biome{biomeLocation = Biomes.Plain } },
        { Biomes.Desert, new Biome{biomeLocation = Biomes.Desert } },
        { Biomes.Snow, new Biome{biomeLocation = Biomes.Snow } },
        { Biomes.Cave, new Biome{biomeLocation = Biomes.Cave } },
        { Biomes.Nether, new Biome{biomeLocation = Biomes.Nether } },
        { Biomes.Mesa, new Biome{biomeLocation = Biomes.Mesa } },
        { Biomes.Jungle, new Biome{biomeLocation = Biomes.Jungle } },
        { Biomes.Ocean, new Biome{biomeLocation = Biomes.Ocean } },
        { Biomes.Moon, new Biome{biomeLocation = Biomes.Moon } },
        { Biomes.Mars, new Biome{biomeLocation = Biomes.Mars } },
        { Biomes.Volcano, new Biome{biomeLocation = Biomes.Volcano } },
        { Biomes.TwilightForest, new Biome{biomeLocation = Biomes.TwilightForest, isDayNightEnabled = true } },
        { Biomes.TheEnd, new Biome{biomeLocation = Biomes.TheEnd } },
        { Biomes.Wasteland, new Biome{biomeLocation = Biomes.Wasteland } },
        { Biomes.Sky, new Biome{biomeLocation = Biomes.Sky } },
        { Biomes.HerobrineLair, new Biome{biomeLocation = Biomes.HerobrineLair } },
    };
    #endregion

    /// <summary>
    /// Locked biomes are ignored unless force is set. Requesting the current biome only refreshes
    /// it.
    /// </summary>
    public static void SetBiome(Biomes biomeRequested, bool shouldUseEffect, bool force = false, bool isUnlock = false)
    {
        if (!GameData.biomesUnlocked[(int) biomeRequested] && !force) {
            return; 
        }
        if (CurrentBiome.biomeLocation == biomeRequested)
        {
            CurrentBiome.RefreshBiome();
            return;
        }

        if (shouldUseEffect)
        {
            // The effect path passes force on, so a forced switch still succeeds when the
            // callback's SetBiome runs.
            Instance.SetBiomeEffect(biomeRequested, force, isUnlock);
        }
        else
        {
            // Swaps the biome and inits its block data, notifies BiomeChange listeners, then
            // points the level manager at the new biome and clears its crack and block stack.
            CurrentBiome = BiomeCollection[biomeRequested];
            CurrentBiome.InitBlockData();

            BiomeChange?.Invoke();
            BlockLevelManager.Instance.setActiveLevel(CurrentBiome);
            BlockLevelManager.Instance.resetCrack();
            BlockLevelManager.ClearBlockStack();

            if(biomeRequested == Biomes.HerobrineLair) {
                Achievements.GetAchievement(Achievements.AcIds.HerobrineLair);
            }
        }
    }
    
    public static bool IsBiomeSpecialNonCannon(Biomes biome)
    {
        return biome == Biomes.Wasteland || biome == Biomes.Sky || biome == Biomes.HerobrineLair;
    }

    /// <summary>
    /// Walks biomes in enum order, skips the three special ones, and returns the last unlocked
    /// biome before the first locked one. If indices 0 and 1 are unlocked and 2 is locked, it
    /// returns biome 1 even when later biomes are unlocked. If Plain is locked, it still returns
    /// Plain.
    /// </summary>
    public static Biomes TopBiomeUnlocked()
    {
        var topBiome = Biomes.Plain;
        for (int i = 0; i < GameData.biomesUnlocked.Length; i++)
        {
            if (IsBiomeSpecialNonCannon((Biomes) i))
            {
                continue;
            }
            
            if (GameData.biomesUnlocked[i])
            {
                topBiome = (Biomes) i;
            }
            else
            {
                return topBiome;
            }
        }

        return topBiome;
    }

    void Awake(){
        Instance = this;

        //wait a frame for biome to init
        StartCoroutine(CoroutineUtility.SimpleWaitFrame(AssignBiomeAffiliations));
    }
    void Start(){
        // Registers the repeating CheckDayNight timer before hooking the block swap to day/night
        // changes.
        TimerController.AddStartTimer("CheckDayNight", 1, 1, true, CheckDayNight);
        DayNightChange += UpdateBlocksBasedOnDayNightCycle;

        // Each stone is read only if the TwilightForest definition contains it.
        if (GameBalance.gameBalance.BiomeDef[Biomes.TwilightForest].ContainsKey(BlockIndex.DawnStone))
        {
            DawnStone = GameBalance.gameBalance.BiomeDef[Biomes.TwilightForest][BlockIndex.DawnStone];
        }

        if (GameBalance.gameBalance.BiomeDef[Biomes.TwilightForest].ContainsKey(BlockIndex.DuskStone))
        {   
            DuskStone = GameBalance.gameBalance.BiomeDef[Biomes.TwilightForest][BlockIndex.DuskStone];
        }
        
        // Called once directly so the stones match the current state before any change event
        // fires.
        UpdateBlocksBasedOnDayNightCycle();
    }

    void CheckDayNight(){
        int currentHour = UnbiasedTime.Instance.Now().TimeOfDay.Hours;
        // Hours 18 through 23 and 0 through 5 count as night, and 6 through 17 as day. For
        // example, 17:59 is day and 18:00 is night.
        if (currentHour > 17 || currentHour < 6)
        {
            if (OverrideOppositeTimeOfDay)
            {
                CurrentTimeOfDay = TimeOfDay.Day;
            }
            else
            {
                CurrentTimeOfDay = TimeOfDay.Night;
            }
        }
        else if (OverrideOppositeTimeOfDay)
        {
            CurrentTimeOfDay = TimeOfDay.Night;
        }
        else
        {
            CurrentTimeOfDay = TimeOfDay.Day;
        }
    }

    /// <summary>
    /// Adds the stone for the current phase to TwilightForest and removes the other stone by block
    /// type.
    /// </summary>
    public void UpdateBlocksBasedOnDayNightCycle()
    {
        bool isDay = (CurrentTimeOfDay == TimeOfDay.Day);
            
        if (isDay)
        {
            //add dawnstone, remove duskstone
            BlockLevelManager.AddBlockToBiome(Biomes.TwilightForest, DawnStone);
            BlockLevelManager.RemoveBlockFromBiome(Biomes.TwilightForest, DuskStone.BlockType);
        }
        else//night
        {
            //add duskstone, remove dawnstone
            BlockLevelManager.AddBlockToBiome(Biomes.TwilightForest, DuskStone);
            BlockLevelManager.RemoveBlockFromBiome(Biomes.TwilightForest, DawnStone.BlockType);
        }
    }

    public static void Init(){
        CurrentBiome = BiomeCollection[Biomes.Plain];
    }



    public static event Action BlockMaterialUpdate;

    #region Block Handling

    private static Dictionary<Biomes, List<BlockIndex>> BlockBiomeAffiliationDict = new Dictionary<Biomes, List<BlockIndex>>();
    public static List<BlockIndex> SpecialBlocks = new List<BlockIndex>();
    public static List<BlockIndex> MythicalBlocks = new List<BlockIndex>();
    public static List<BlockIndex> SeasonalBlocks = new List<BlockIndex>();
    public static void SignalBlockMaterialUpdate(){
        BlockMaterialUpdate?.Invoke();
    }

    /// <summary>
    /// Every block joins the list for its BiomeAffinity. Mythical blocks go to MythicalBlocks, and
    /// non-mythical special blocks that are not seasonal go to SpecialBlocks. Every seasonal block,
    /// even a mythical one, goes to SeasonalBlocks.
    /// </summary>
    void AssignBiomeAffiliations(){
        foreach (var blockKvPair in BlockLevelManager.BlockDataDict)
        {
            BlockIndex index = blockKvPair.Key;
            BlockData data = blockKvPair.Value;

            List<BlockIndex> blockList = null;

            Biomes affiliation = data.BiomeAffinity;
            if (BlockBiomeAffiliationDict.ContainsKey(affiliation))
            {
                blockList = BlockBiomeAffiliationDict[affiliation];
            }
            else
            {
                blockList = new List<BlockIndex>();
                BlockBiomeAffiliationDict.Add(affiliation, blockList);
            }
            
            if (data.isMythicalBlock)
            {
                MythicalBlocks.Add(index);
            }
            else if (data.isSpecialBlock && !data.IsSeasonal)
            {
                SpecialBlocks.Add(index);
            }
            
            if (data.IsSeasonal)
            {
                SeasonalBlocks.Add(index);
            }

            blockList.Add(index);
        }
    }
    /// <summary>
    /// An unknown biome gets an empty list that is stored, so later calls return that same list.
    /// </summary>
    public List<BlockIndex> GetBlockAffiliationsForBiome(Biomes p_biome)
    {
        if (BlockBiomeAffiliationDict.ContainsKey(p_biome))
            return BlockBiomeAffiliationDict[p_biome];

        BlockBiomeAffiliationDict.Add(p_biome, new List<BlockIndex>());
        return BlockBiomeAffiliationDict[p_biome];
    }
    public static Biomes HighestUnlockableBiome = Biomes.TheEnd;
    #endregion

    /// <summary>
    /// Resets the UI and clears mobs before the transition. BiomeSwitchPopupChecks starts
    /// immediately rather than inside the callback.
    /// </summary>
    private void SetBiomeEffect(Biomes biomeRequested, bool shouldForce, bool isUnlock)//called when clicking on biome panel icon
    {
        UIScreenManager.Instance.BackToRoot();
        ResourceManager.mainGUI.returnToDefaultGUI();
        MobControllerNew.ClearAllMobs();

        // start the warp travel effect, which after void switches the biome to the chosen one and hides the warped pop up
        BiomeEffectController.TransitionEffect(biomeRequested, () =>
        {
            SetBiome(biomeRequested, false, shouldForce);
        }, isUnlock);

        GameLogic.Instance.StartCoroutine(GameLogic.Instance.BiomeSwitchPopupChecks());
    }

    /// <summary>
    /// Returns null instead of throwing for a biome with no entry.
    /// </summary>
    public static Biome GetBiomeData(Biomes biomeRequested)
    {
        if (BiomeCollection.ContainsKey(biomeRequested))
        {
            return BiomeCollection[biomeRequested];
        }

        return null;
    }
}
