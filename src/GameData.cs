using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's state and the core earn/spend/inventory operations. Every public static field not
/// marked [NonSerialized] is part of the save (EncryptPrefs); SetNewGameData gives each field a new
/// game's value. Inventories and unlock/level arrays are indexed by their enum's int value.
/// </summary>
public static class GameData
{
    #region Events
    /// <summary>
    /// A pick hit: picks gained, the gain as text, whether it was a critical hit, and the damage
    /// the block takes. Touch hits come from taps, swing hits from the pickaxe's own swings.
    /// </summary>
    public static event Action<double, string, bool, double> SwingPickEvent;
    public static event Action<double, string, bool, double> TouchPickEvent;
    public static event Action<BlockIndex, int> BlockAddedEvent;
    public static event Action OnBlockSpentEvent;
    public static event Action OnSpecialEventUpdate;
    public static event Action QualityChange;
    #endregion

    #region Picks
    public static double currentPicks;
    /// <summary>
    /// Picks earned by swings (not taps).
    /// </summary>
    public static double truePicks;
    /// <summary>
    /// Every pick ever earned; prestige does not lower it, so it measures a save's progress.
    /// </summary>
    public static double totalPicks;
    /// <summary>
    /// Picks per second from the gear, companions, seasonal and mythical items and treasures,
    /// before the temporary boosts; updatePPS works it out.
    /// </summary>
    [NonSerialized] public static double rawPPS;
    #endregion

    #region Inventories, unlocks and levels
    public static int[] activeBlockInventory;
    public static int[] totalBlockInventory;
    public static bool[] biomesUnlocked;
    public static bool[] pickaxesUnlocked;
    public static int[] pickaxeLevels;
    public static Pickaxe activePickaxe;
    public static int[] ppsEquipmentLevels;
    public static int[] ppsCompanionLevels;
    public static int[] biomeItems;
    public static int[] seasonalItemLevels;
    public static int[] legacyRelicLevels;
    public static bool[] seasonalTreasures;
    public static bool[] chestTreasures;
    public static bool[] easterUIEggsCollected;
    public static bool[] tutorialsCompleted;
    public static List<BlockIndex> snowmonBlockList;
    [NonSerialized] public static List<GearStoreItem> GearStoreItemList;
    public static int artifactDust;
    #endregion

    #region Special items, boosts, streaks and counters
    public static ObscuredInt boostSecondsRemaining;
    public static int HopperLevel;
    public static int BlockDoublerLevel;
    public static float FuelMultiplier;
    public static float LighterMultiplier;
    public static int daysRewardedStreak;
    public static int maxRewardStreak;
    public static int lastDailyDayRewarded;
    public static int lastGemReward;
    public static int creepersExploded;
    public static int runicMachineWatchCount;
    public static int runicMachineLastDay;
    public static int freePicksAdLastDay;
    public static int ratePopUpDayOfYear;
    public static int lastSyncImportantPopupDay;
    public static int FestiveEggsOpened;
    public static int GoldFestiveEggsOpened;
    public static int ocelotsPetted;
    public static int tumbleweedKilled;
    public static int starfishKilled;
    public static int guardianKilled;
    public static int asteroidKilled;
    public static int pushDismissCount;
    public static bool magicCrumbs;
    public static bool tutorialRunicClaimed;
    public static Struts.RatePopUp RateStatus;
    #endregion

    #region Account, settings and seen popups
    public static string CustomID;
    public static string playfabID;
    public static string userID;
    public static DateTime firstLaunchDate;
    public static bool accountSyncedFB;
    public static bool AchievementPopUpReply;
    public static bool UserAchievementAuth;
    public static bool CloudPopupReply;
    public static bool audioEnabled;
    public static bool vibrateEnabled;
    public static bool vibrateCreepEnabled;
    public static bool chestNotifEnabled;
    public static bool abilityNotifEnabled;
    public static bool batterySaverEnabled;
    public static bool shadowsEnabled;
    public static bool pushNotifPermRequested;
    public static bool isBlockBreakDisabled;
    public static bool isPickSwingDisabled;
    public static int gfxQualitySetting;
    public static bool paperBossVerPopSeen;
    public static bool harvest2017seen;
    public static bool winter2017seen;
    public static bool easter2017seen;
    public static bool lucky2017seen;
    #endregion

    #region Season and session (not saved)
    [NonSerialized] public static SpecialEvent ACTIVE_SEASON;
    [NonSerialized] public static Sprite activeSeasonImage;
    /// <summary>
    /// The season's boss rotation (JSON) from the title data.
    /// </summary>
    [NonSerialized] public static string bossQueueList;
    [NonSerialized] public static Struts.ChestSizes currentChestSize;
    [NonSerialized] public static bool loadSucceeded;
    [NonSerialized] public static bool creeperActive;
    [NonSerialized] public static bool isOnFire;
    [NonSerialized] public static float CurrentPickaxeGravity;
    [NonSerialized] public static double SNOWFLAKE_CHANCE_SNOWFLAKEPPS;
    public const double BASE_SNOWFLAKE_CHANCE_SNOWFLAKEPPS = 0.02;
    public const float OcelotCritDuration = OcelotActivated.OcelotCritDuration;
    #endregion

    #region State handed over by other classes for the save
    /// <summary>
    /// Lifetime statistics (RecordsController).
    /// </summary>
    public static List<RecordDoubleData> records;
    public static Biomes lastBiome;
    public static double totalPlayTimeSeconds;
    public static int[] chestTimers;
    public static int[] chestSizes;
    public static int[] freeChestTimers;
    public static int chestShuffleSeed;
    public static int chestDiscoverIndex;
    public static int chestDiscoverProgress;
    public static int bossBlocks;
    public static int bossTimer;
    public static int bossSummons;
    public static int[] artifactPowers;
    public static int[] artifactStates;
    public static int[] artifactSeeds;
    public static int[] artifactVersions;
    public static bool[] artifactNew;
    public static int artifactSlots;
    public static List<AbilitySlotStruct> artifactAdditionalSlots;
    public static DateTime eliteLastCollectDate;
    public static double pickStoreBlocksLeft;
    public static int pickStoreFreeRefills;
    public static double pickStoreSyncBlocks;
    public static DateTime pickStoreLastEmpty;
    public static int[] abilityQuantities;
    public static int[] abilityUsages;
    public static int[] abilitiesEquipped;
    public static int abilitySlotsUnlocked;
    public static int skillTree;
    public static int[] mythicalItemLevels;
    public static int furnaceBlock;
    public static DateTime furnaceEndTime;
    #endregion

    public static string StoragePath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// Picks per second with the boosts that are running (ad or subscription boost x2, pickaxe
    /// power PPS boost in percent).
    /// </summary>
    public static double picksPS
    {
        get
        {
            double pps = rawPPS * (1d + StatController.CalculatedStats[Stat.TempPPSBoostPercent] / 100d);
            return BoostController.BoostEnabled ? pps * 2d : pps;
        }
    }

    public static string picksPStext
    {
        get { return GUIUtil.SuffixifyDouble(picksPS) + " PPS"; }
    }

    #region New game
    // The scene's objects read GameData in Awake, before the save loads: they see a new game.
    static GameData()
    {
        SetNewGameData();
    }

    /// <summary>
    /// Gives every saved and session field a new game's value.
    /// </summary>
    public static void SetNewGameData()
    {
        ACTIVE_SEASON = SpecialEvent.None;
        activeSeasonImage = null;
        bossQueueList = null;
        currentChestSize = Struts.ChestSizes.Small;
        loadSucceeded = creeperActive = isOnFire = false;
        CurrentPickaxeGravity = 9.8f;
        SetNewSavedData();
    }

    private static void SetNewSavedData()
    {
        currentPicks = truePicks = totalPicks = rawPPS = 0d;
        activeBlockInventory = totalBlockInventory = null;
        biomesUnlocked = pickaxesUnlocked = seasonalTreasures = chestTreasures = easterUIEggsCollected = tutorialsCompleted = null;
        pickaxeLevels = ppsEquipmentLevels = ppsCompanionLevels = biomeItems = seasonalItemLevels = legacyRelicLevels = null;
        snowmonBlockList = null;
        GearStoreItemList = null;
        activePickaxe = Pickaxe.Wood;
        artifactDust = 0;

        boostSecondsRemaining = 0;
        HopperLevel = BlockDoublerLevel = 0;
        FuelMultiplier = LighterMultiplier = 0f;
        daysRewardedStreak = maxRewardStreak = lastDailyDayRewarded = lastGemReward = 0;
        creepersExploded = runicMachineWatchCount = runicMachineLastDay = freePicksAdLastDay = ratePopUpDayOfYear = lastSyncImportantPopupDay = 0;
        FestiveEggsOpened = GoldFestiveEggsOpened = 0;
        ocelotsPetted = tumbleweedKilled = starfishKilled = guardianKilled = asteroidKilled = pushDismissCount = 0;
        magicCrumbs = tutorialRunicClaimed = false;
        RateStatus = Struts.RatePopUp.Pending;

        CustomID = playfabID = userID = null;
        firstLaunchDate = UnbiasedTime.Instance.UtcNow();
        accountSyncedFB = AchievementPopUpReply = UserAchievementAuth = CloudPopupReply = false;
        audioEnabled = vibrateEnabled = vibrateCreepEnabled = chestNotifEnabled = abilityNotifEnabled = shadowsEnabled = true;
        batterySaverEnabled = pushNotifPermRequested = isBlockBreakDisabled = isPickSwingDisabled = false;
        gfxQualitySetting = 2;
        paperBossVerPopSeen = harvest2017seen = winter2017seen = easter2017seen = lucky2017seen = false;

        records = null;
        lastBiome = Biomes.Plain;
        totalPlayTimeSeconds = 0d;
        chestTimers = chestSizes = freeChestTimers = null;
        chestShuffleSeed = chestDiscoverIndex = chestDiscoverProgress = 0;
        bossBlocks = bossTimer = bossSummons = 0;
        artifactPowers = artifactStates = artifactSeeds = artifactVersions = null;
        artifactNew = null;
        artifactSlots = 0;
        artifactAdditionalSlots = null;
        eliteLastCollectDate = DateTime.MinValue;
        pickStoreBlocksLeft = GameBalance.gameBalance != null ? GameBalance.gameBalance.pickSinkBlocksLeft : 0d;
        pickStoreFreeRefills = 0;
        pickStoreSyncBlocks = 0d;
        pickStoreLastEmpty = DateTime.MinValue;
        abilityQuantities = abilityUsages = abilitiesEquipped = mythicalItemLevels = null;
        abilitySlotsUnlocked = 0;
        skillTree = -1;
        furnaceBlock = 0;
        furnaceEndTime = DateTime.MinValue;

        InitStructData();
        biomesUnlocked[(int)Biomes.Plain] = true;
        pickaxesUnlocked[(int)Pickaxe.Wood] = true;
        pickaxeLevels[(int)Pickaxe.Wood] = 1;
    }

    /// <summary>
    /// Makes every array as long as its enum (keeping what it holds, so an older save gains the new
    /// entries), the lists and the gear store list, and the drop chances that follow from the state.
    /// Player progress is left as it is.
    /// </summary>
    public static void InitStructData()
    {
        activeBlockInventory = Sized(activeBlockInventory, typeof(BlockIndex));
        totalBlockInventory = Sized(totalBlockInventory, typeof(BlockIndex));
        biomesUnlocked = Sized(biomesUnlocked, typeof(Biomes));
        pickaxesUnlocked = Sized(pickaxesUnlocked, typeof(Pickaxe));
        pickaxeLevels = Sized(pickaxeLevels, typeof(Pickaxe));
        ppsEquipmentLevels = Sized(ppsEquipmentLevels, typeof(PPSEquipment));
        ppsCompanionLevels = Sized(ppsCompanionLevels, typeof(Struts.PPSCompanion));
        biomeItems = Sized(biomeItems, typeof(BiomeItem));
        seasonalItemLevels = Sized(seasonalItemLevels, typeof(SeasonalItem));
        // One level per legacy relic skill: block adder, power duration, power cooldown, hopper.
        legacyRelicLevels = Sized(legacyRelicLevels, 4);
        seasonalTreasures = Sized(seasonalTreasures, typeof(SeasonalTreasure));
        chestTreasures = Sized(chestTreasures, typeof(Struts.ChestTreasure));
        easterUIEggsCollected = Sized(easterUIEggsCollected, typeof(Struts.EasterEggUILocations));
        tutorialsCompleted = Sized(tutorialsCompleted, typeof(TutorialType));
        mythicalItemLevels = Sized(mythicalItemLevels, typeof(MythicalPPSItemType));
        if (snowmonBlockList == null) snowmonBlockList = new List<BlockIndex>();
        if (records == null) records = new List<RecordDoubleData>();
        if (artifactAdditionalSlots == null) artifactAdditionalSlots = new List<AbilitySlotStruct>();

        if (GearStoreItemList == null)
        {
            GearStoreItemList = new List<GearStoreItem>();
            AddGearStoreItems(Struts.ItemType.Equipment, typeof(PPSEquipment));
            AddGearStoreItems(Struts.ItemType.BiomeSpecific, typeof(BiomeItem));
            AddGearStoreItems(Struts.ItemType.MythicalItem, typeof(MythicalPPSItemType));
        }

        SNOWFLAKE_CHANCE_SNOWFLAKEPPS = BASE_SNOWFLAKE_CHANCE_SNOWFLAKEPPS;
        recalculateDropChance(Struts.ItemType.SeasonalItem, (int)SeasonalItem.Snowflake, ref SNOWFLAKE_CHANCE_SNOWFLAKEPPS, BASE_SNOWFLAKE_CHANCE_SNOWFLAKEPPS);
    }

    private static T[] Sized<T>(T[] array, Type enumType)
    {
        return Sized(array, Enum.GetValues(enumType).Length);
    }

    private static T[] Sized<T>(T[] array, int length)
    {
        if (array == null)
        {
            return new T[length];
        }
        if (array.Length < length)
        {
            Array.Resize(ref array, length);
        }
        return array;
    }

    private static void AddGearStoreItems(Struts.ItemType type, Type enumType)
    {
        for (int i = 0; i < Enum.GetValues(enumType).Length; i++)
        {
            GearStoreItem item = new GearStoreItem(type, i);
            item.originalListIndex = GearStoreItemList.Count;
            GearStoreItemList.Add(item);
        }
    }
    #endregion

    #region Picks
    public static void EarnPicks(double picks)
    {
        currentPicks += picks;
        totalPicks += picks;
        RecordsController.IncrementRecord(Record.LifetimePicks, picks);
    }

    /// <summary>
    /// Refused (false, nothing spent) when the player holds fewer picks.
    /// </summary>
    public static bool SpendPicks(double picks)
    {
        if (picks > currentPicks)
        {
            return false;
        }
        currentPicks -= picks;
        return true;
    }

    /// <summary>
    /// A tap on the block: the active pickaxe's hit earns picks, the HUD shows the gain and the
    /// listeners (the block among them) get the hit.
    /// </summary>
    public static void touchPick()
    {
        PickHit(false);
    }

    /// <summary>
    /// A laser beam's extra hit while the laser pickaxe's power runs; it counts as a swing.
    /// </summary>
    public static void laserPick()
    {
        PickHit(true);
    }

    private static void PickHit(bool swing)
    {
        double gain, blockDamage;
        bool critical;
        Damage.RollTapHit(out gain, out blockDamage, out critical);

        EarnPicks(gain);
        if (swing)
        {
            truePicks += gain;
            RecordsController.IncrementRecord(Record.LifetimeTrueSwings);
        }
        else
        {
            RecordsController.IncrementRecord(Record.LifetimeTouches);
        }
        if (critical)
        {
            RecordsController.IncrementRecord(Record.LifetimeCriticals);
        }

        string gainText = GUIUtil.SuffixifyDouble(gain);
        if (ResourceManager.GUI_pointsHUD != null)
        {
            ResourceManager.GUI_pointsHUD.displayPickPlus(gainText, swing, critical);
        }

        Action<double, string, bool, double> pickEvent = swing ? SwingPickEvent : TouchPickEvent;
        if (pickEvent != null)
        {
            pickEvent(gain, gainText, critical, blockDamage);
        }
    }

    public static void updatePPS()
    {
        double basePPS = 0d;
        for (int i = 0; i < ppsEquipmentLevels.Length; i++)
        {
            basePPS += PPSGear.GetPPSrateForItem((PPSEquipment)i, ppsEquipmentLevels[i]);
        }
        for (int i = 0; i < biomeItems.Length; i++)
        {
            basePPS += PPSBiomeItems.GetPPSrateForItem((BiomeItem)i, biomeItems[i]);
        }
        for (int i = 0; i < ppsCompanionLevels.Length; i++)
        {
            basePPS += Struts.getPPSCompanionStrength((Struts.PPSCompanion)i) * (double)ppsCompanionLevels[i];
        }
        for (int i = 0; i < seasonalItemLevels.Length; i++)
        {
            basePPS += SeasonalGear.GetSeasonalItemStrength((SeasonalItem)i) * (double)seasonalItemLevels[i];
        }
        foreach (KeyValuePair<MythicalPPSItemType, MythicalItemDefinition> item in MythicalBlockController.MythicalItemDefinitions)
        {
            basePPS += MythicalBlockController.GetPPSForMythicalItem(item.Key, item.Value.playerData.Level);
        }

        // Treasures add whole percents, as the statistics screen shows them.
        int ppsPercent = 0;
        for (int i = 0; i < chestTreasures.Length; i++)
        {
            if (chestTreasures[i])
            {
                ppsPercent += (int)(Struts.getTreasureStrength((Struts.ChestTreasure)i) * 100);
            }
        }
        for (int i = 0; i < seasonalTreasures.Length; i++)
        {
            if (seasonalTreasures[i])
            {
                ppsPercent += (int)(SeasonalGear.GetSeasonalTreasureStrength((SeasonalTreasure)i) * 100);
            }
        }

        rawPPS = basePPS * (1d + ppsPercent / 100d);
    }
    #endregion

    #region Blocks and spending
    /// <summary>
    /// Adds the blocks to the inventory and the lifetime totals; showPop flies the block into the
    /// inventory button.
    /// </summary>
    public static void AddBlockToInventory(BlockIndex block, int count, bool showPop = true)
    {
        activeBlockInventory[(int)block] += count;
        totalBlockInventory[(int)block] += count;
        if (block != BlockIndex.Runic && block != BlockIndex.EnderPearl)
        {
            RecordsController.IncrementRecord(Record.LifetimeBlocks, count);
        }

        if (showPop && ResourceManager.inventoryPop != null)
        {
            ResourceManager.inventoryPop.AddPop(ResourceManager.GetBlockInventoryTexture(block), count);
        }

        SignalCurrency(block);
        if (BlockAddedEvent != null)
        {
            BlockAddedEvent(block, count);
        }
    }

    /// <summary>
    /// Takes the cost from its currency block (runic and ender pearls included). Refused, with
    /// nothing taken, when the player holds less.
    /// </summary>
    public static bool AttemptToSpendCurrency(ItemCost cost, string purchaseType)
    {
        if (!cost.AttemptPurchase())
        {
            return false;
        }

        SignalCurrency(cost.currencyBlock);
        if (OnBlockSpentEvent != null)
        {
            OnBlockSpentEvent();
        }
        return true;
    }

    private static void SignalCurrency(BlockIndex block)
    {
        if (block == BlockIndex.Runic)
        {
            RunicDust.SignalCurrencyUpdated();
        }
        else if (block == BlockIndex.EnderPearl)
        {
            EnderPearls.SignalCurrencyUpdated();
        }
    }

    /// <summary>
    /// Buys a locked pickaxe with its cost; it unlocks at level 1.
    /// </summary>
    public static bool purchasePickaxeWithBlock(Pickaxe pick, ItemCost cost)
    {
        if (PickaxeController.IsUnlocked(pick) || !AttemptToSpendCurrency(cost, Struts.ItemType.Pickaxe.ToString()))
        {
            return false;
        }
        PickaxeController.UpgradePickaxe(pick);
        return true;
    }

    /// <summary>
    /// Raises an owned pickaxe one level for its next level's block cost.
    /// </summary>
    public static bool upgradePickaxeWithBlock(Pickaxe pick)
    {
        if (!PickaxeController.IsUpgradableNow(pick))
        {
            return false;
        }
        ItemCost cost = new ItemCost(PickaxeController.GetPurchaseBlock(pick), PickaxeController.GetBlockCost(pick));
        if (!AttemptToSpendCurrency(cost, Struts.ItemType.Pickaxe.ToString() + pick))
        {
            return false;
        }
        PickaxeController.UpgradePickaxe(pick);
        return true;
    }

    /// <summary>
    /// A store product can be bought while the store has its price.
    /// </summary>
    public static bool IAP_purchasable(IAP iap)
    {
        return IAPController.IAPcosts.ContainsKey(iap);
    }

    /// <summary>
    /// Takes a store product's runic for blocks instead of money.
    /// </summary>
    public static bool blockIAP_Purchase(IAP iap, ItemCost cost)
    {
        if (!AttemptToSpendCurrency(cost, iap.ToString()))
        {
            return false;
        }
        RunicDust.Award(IAPController.RunicRewardForIAP(iap), RunicDust.RunicRewardOrigins.Other);
        return true;
    }

    public static void blockNonIAP_Purchase(Struts.nonIAP item, ItemCost cost)
    {
        AttemptToSpendCurrency(cost, item.ToString());
    }
    #endregion

    #region Rewards
    public static void handleReward(PieSliceAwardCategory.PieSliceAward reward)
    {
        switch (reward.awardType)
        {
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Block:
                AddBlockToInventory(reward.blockType, reward.blockQuantity, false);
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.PPSCompanion:
                ppsCompanionLevels[(int)reward.genPPScompanion]++;
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.SeasonalItem:
                seasonalItemLevels[(int)reward.genSeasonalItem]++;
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.ChestTreasure:
                chestTreasures[(int)reward.genChestTreasure] = true;
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.SeasonalTreasure:
                seasonalTreasures[(int)reward.genSeasonalTreasure] = true;
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Pickaxe:
                if (PickaxeController.IsLocked(reward.genPickaxe))
                {
                    PickaxeController.UpgradePickaxe(reward.genPickaxe);
                }
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Artifact:
                ArtifactController.instance.AddNewArtifact(reward.genArtifacts);
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Ability:
                AbilityController.AwardAbility(reward.generatedAbilities, reward.abilityQuantity);
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Runic:
                RunicDust.Award(reward.runicDrop, RunicDust.RunicRewardOrigins.Other);
                break;
            case PieSliceAwardCategory.PieSliceAward.PieSliceAwardType.Chest:
                ChestController.instance.TryAddChest(reward.chest);
                break;
        }
        updatePPS();
    }

    /// <summary>
    /// Grants the chest just rolled: its block stacks and whichever extra prizes it holds.
    /// </summary>
    public static void handleChestDrops(ChestDrops drops)
    {
        for (int i = 0; i < drops.generatedBlocks.Length; i++)
        {
            AddBlockToInventory(drops.generatedBlocks[i], drops.blockQuantity[i], false);
        }
        if (drops.genPickaxe.HasValue && PickaxeController.IsLocked(drops.genPickaxe.Value))
        {
            PickaxeController.UpgradePickaxe(drops.genPickaxe.Value);
        }
        if (drops.genPPScompanion.HasValue)
        {
            ppsCompanionLevels[(int)drops.genPPScompanion.Value]++;
        }
        if (drops.genSeasonalItem.HasValue)
        {
            seasonalItemLevels[(int)drops.genSeasonalItem.Value]++;
        }
        if (drops.genChestTreasure.HasValue)
        {
            chestTreasures[(int)drops.genChestTreasure.Value] = true;
        }
        if (drops.genSeasonalTreasure.HasValue)
        {
            seasonalTreasures[(int)drops.genSeasonalTreasure.Value] = true;
        }
        RecordsController.IncrementRecord(Record.ChestsOpened);
        updatePPS();
    }

    public static void AwardUnlockableSeasonalItem(SeasonalItem item)
    {
        seasonalItemLevels[(int)item]++;
        updatePPS();
    }

    /// <summary>
    /// An item's drop chance falls with each one owned: the base chance over (owned + 1).
    /// </summary>
    public static void recalculateDropChance(Struts.ItemType type, int itemIndex, ref double chance, double baseChance)
    {
        int owned = 0;
        switch (type)
        {
            case Struts.ItemType.SeasonalItem: owned = seasonalItemLevels[itemIndex]; break;
            case Struts.ItemType.Companion: owned = ppsCompanionLevels[itemIndex]; break;
            case Struts.ItemType.Equipment: owned = ppsEquipmentLevels[itemIndex]; break;
            case Struts.ItemType.BiomeSpecific: owned = biomeItems[itemIndex]; break;
        }
        chance = baseChance / (owned + 1);
    }

    /// <summary>
    /// The old chest screen's states; closing it returns to the main screen.
    /// </summary>
    public static void Chest_stateMachine(Struts.Chest_state state)
    {
        if (state == Struts.Chest_state.ChestClose)
        {
            ResourceManager.mainGUI.returnToDefaultGUI();
        }
    }

    /// <summary>
    /// After the prestige level has gone up: picks and the blocks dusted on prestige are gone, the
    /// biomes lock again except the special ones, the player is back in the Plain, and the
    /// prestige's ender pearls are awarded. Pickaxes, gear and items are kept.
    /// </summary>
    public static void ExecutePrestigeDataReset()
    {
        currentPicks = 0d;
        PrestigeController.BlockArrayReset();
        for (int i = 0; i < biomesUnlocked.Length; i++)
        {
            if (!BiomeController.IsBiomeSpecialNonCannon((Biomes)i))
            {
                biomesUnlocked[i] = i == (int)Biomes.Plain;
            }
        }
        BiomeController.SetBiome(Biomes.Plain, false, true);
        EnderPearls.Award(PrestigeController.EnderPearlsPerPrestige);
        updatePPS();
    }
    #endregion

    #region Season
    /// <summary>
    /// Starts the season the title data names: its blocks and handlers, and tells the listeners.
    /// </summary>
    public static void SetActiveSeason(SpecialEvent season)
    {
        ACTIVE_SEASON = season;
        EventController.Init(season);
        if (OnSpecialEventUpdate != null)
        {
            OnSpecialEventUpdate();
        }
    }
    #endregion

    #region Tutorials, settings and links
    public static bool IsTutorialEnabled(TutorialType tutorial)
    {
        return !tutorialsCompleted[(int)tutorial];
    }

    public static void DisableTutorial(TutorialType tutorial)
    {
        tutorialsCompleted[(int)tutorial] = true;
    }

    /// <summary>
    /// A hidden Easter egg shows during Easter until it has been found.
    /// </summary>
    public static bool IsEasterEggLocationEnabled(Struts.EasterEggUILocations location)
    {
        return ACTIVE_SEASON == SpecialEvent.Easter && !easterUIEggsCollected[(int)location];
    }

    public static int TopBiomeIndex()
    {
        return (int)BiomeController.TopBiomeUnlocked();
    }

    public static string SupportURL()
    {
        return "mailto:support@studio.example?subject=Support%20" + Uri.EscapeDataString(playfabID ?? string.Empty);
    }

    public static string FeedbackURL()
    {
        return "mailto:feedback@studio.example?subject=Feedback%20" + Uri.EscapeDataString(playfabID ?? string.Empty);
    }

    public static void UpdateGravity()
    {
        Physics.gravity = new Vector3(0f, -CurrentPickaxeGravity, 0f);
    }

    /// <summary>
    /// 30 fps with the battery saver or the lowest graphics, else 60.
    /// </summary>
    public static void UpdateFrameRate()
    {
        Application.targetFrameRate = (batterySaverEnabled || gfxQualitySetting == 0) ? 30 : 60;
    }

    public static void SetGFXQualityLevel(int level)
    {
        gfxQualitySetting = level;
        UpdateFrameRate();
        if (QualityChange != null)
        {
            QualityChange();
        }
    }
    #endregion

    #region Cloud load
    /// <summary>
    /// Replaces the saved state with a save from the cloud and writes it. With checkProgress, a save
    /// with fewer total picks than this one is refused. keepAccount keeps this device's account ids.
    /// </summary>
    public static void CloudLoadEncryptPrefs(EncryptPrefs prefs, bool checkProgress = true, bool keepAccount = false)
    {
        if (prefs == null || (checkProgress && prefs.totalPicks < totalPicks))
        {
            return;
        }

        string localCustomID = CustomID, localPlayfabID = playfabID, localUserID = userID;
        bool localSynced = accountSyncedFB;
        SetNewSavedData();
        prefs.ApplyToGameData();
        if (keepAccount)
        {
            CustomID = localCustomID;
            playfabID = localPlayfabID;
            userID = localUserID;
            accountSyncedFB = localSynced;
        }
        SaveSystem.FinishLoad();
        SaveSystem.Save();
    }
    #endregion
}
