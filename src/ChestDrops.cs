/*
 * Rolls chest contents from per-kind drop tables. DropTableFor maps every chest kind to one of six
 * shared tables. CalculateRolls picks a table, with overrideDropData winning if it is set. It
 * gathers common blocks from the unlocked biomes and rare blocks from RareBlocks_UpToBiome, rolls
 * the block stacks, and then makes separate rolls for a companion, a treasure and a locked
 * pickaxe. Each roll overwrites the JsonIgnore result fields, so the object holds only the latest
 * roll, and readers must copy it before the next one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The chest drop tables (GameBalance.ChestDef, one table per kind of chest) and the contents of
/// the last chest rolled with CalculateRolls, which GameData.handleChestDrops grants and the chest
/// views show.
/// </summary>
public class ChestDrops
{
    /// <summary>
    /// The old chest kinds; Brown is the plain discovered chest.
    /// </summary>
    public enum ChestSize { Brown }

    /// <summary>
    /// One kind of chest: its unlock time, its block stacks and the chance of each extra prize.
    /// Counts come from Random.Range with ints, so each MAX is exclusive.
    /// </summary>
    [Serializable]
    public class DropTable
    {
        /// <summary>
        /// The seconds ChestData.StartChestTimer counts down before the chest is ready; for
        /// example, iron's 1800 is 30 minutes.
        /// </summary>
        public int UNLOCK_DURATION;
        /// <summary>
        /// A stack is skipped only when both block lists are empty, so a chest normally holds
        /// exactly this many stacks.
        /// </summary>
        public int BLOCK_STACKS = 5;
        public int BLOCK_MIN;
        /// <summary>
        /// Random.Range with ints excludes the max, so free's 5 and 16 give 5 to 15 blocks per
        /// common stack.
        /// </summary>
        public int BLOCK_MAX;
        public int BLOCK_RARE_MIN;
        /// <summary>
        /// The same exclusive bound applies to rare stacks: silver's 2 and 7 give 2 to 6.
        /// </summary>
        public int BLOCK_RARE_MAX;
        /// <summary>
        /// The per-stack chance of a rare block, used only while both rare and common blocks exist.
        /// </summary>
        public double RARE_CHANCE;
        /// <summary>
        /// For a seasonal chest this is the chance of a seasonal item instead of a companion; free
        /// leaves it at 0.
        /// </summary>
        public double COMPANION_CHANCE;
        public double TREASURE_CHANCE;
        /// <summary>
        /// Among the defaults below, only gold, diamond and supermagical set this above 0.
        /// </summary>
        public double PICKAXE_CHANCE;
    }

    /// <summary>
    /// free also serves pumpkin_free, harvest_free, winter_free and preabilitytutorial through
    /// DropTableFor.
    /// </summary>
    public DropTable free = new DropTable { UNLOCK_DURATION = 14400, BLOCK_MIN = 5, BLOCK_MAX = 16, BLOCK_RARE_MIN = 1, BLOCK_RARE_MAX = 4, RARE_CHANCE = 0.1, TREASURE_CHANCE = 0.05 };
    /// <summary>
    /// Beyond iron itself, iron is the DropTableFor fallback for every kind not named there, such
    /// as pumpkin, harvest_small, tutorial, ampcode and picksink.
    /// </summary>
    public DropTable iron = new DropTable { UNLOCK_DURATION = 1800, BLOCK_MIN = 10, BLOCK_MAX = 31, BLOCK_RARE_MIN = 1, BLOCK_RARE_MAX = 5, RARE_CHANCE = 0.15, COMPANION_CHANCE = 0.05, TREASURE_CHANCE = 0.1 };
    public DropTable silver = new DropTable { UNLOCK_DURATION = 3600, BLOCK_MIN = 20, BLOCK_MAX = 51, BLOCK_RARE_MIN = 2, BLOCK_RARE_MAX = 7, RARE_CHANCE = 0.25, COMPANION_CHANCE = 0.1, TREASURE_CHANCE = 0.2 };
    public DropTable gold = new DropTable { UNLOCK_DURATION = 10800, BLOCK_MIN = 40, BLOCK_MAX = 101, BLOCK_RARE_MIN = 3, BLOCK_RARE_MAX = 11, RARE_CHANCE = 0.4, COMPANION_CHANCE = 0.2, TREASURE_CHANCE = 0.3, PICKAXE_CHANCE = 0.05 };
    public DropTable diamond = new DropTable { UNLOCK_DURATION = 28800, BLOCK_MIN = 80, BLOCK_MAX = 201, BLOCK_RARE_MIN = 5, BLOCK_RARE_MAX = 16, RARE_CHANCE = 0.6, COMPANION_CHANCE = 0.35, TREASURE_CHANCE = 0.5, PICKAXE_CHANCE = 0.1 };
    public DropTable supermagical = new DropTable { UNLOCK_DURATION = 43200, BLOCK_MIN = 150, BLOCK_MAX = 401, BLOCK_RARE_MIN = 10, BLOCK_RARE_MAX = 26, RARE_CHANCE = 0.8, COMPANION_CHANCE = 0.5, TREASURE_CHANCE = 0.7, PICKAXE_CHANCE = 0.2 };

    /// <summary>
    /// When set, the next roll uses this table in place of the chest's own.
    /// </summary>
    [JsonIgnore] public DropTable overrideDropData;

    // The last roll.
    [JsonIgnore] public ChestSize size;
    [JsonIgnore] public bool isRepeatOpen;
    /// <summary>
    /// generatedBlocks[i] goes with blockQuantity[i]; both arrays are built from lists that grow
    /// together, so their lengths match.
    /// </summary>
    [JsonIgnore] public BlockIndex[] generatedBlocks = new BlockIndex[0];
    [JsonIgnore] public int[] blockQuantity = new int[0];
    /// <summary>
    /// Null means the prize was not rolled; CalculateRolls resets these to null before rolling.
    /// </summary>
    [JsonIgnore] public Pickaxe? genPickaxe;
    [JsonIgnore] public Struts.PPSCompanion? genPPScompanion;
    [JsonIgnore] public SeasonalItem? genSeasonalItem;
    [JsonIgnore] public Struts.ChestTreasure? genChestTreasure;
    [JsonIgnore] public SeasonalTreasure? genSeasonalTreasure;
    [JsonIgnore] public SeasonalSpecial? genSeasonalSpecial;

    /// <summary>
    /// Returns one of the shared table instances, so editing a field of the result changes it for
    /// every kind mapped to that table.
    /// </summary>
    public DropTable DropTableFor(global::ChestSize chestSize)
    {
        switch (chestSize)
        {
            case global::ChestSize.free:
            case global::ChestSize.pumpkin_free:
            case global::ChestSize.harvest_free:
            case global::ChestSize.winter_free:
            case global::ChestSize.preabilitytutorial:
                return free;
            case global::ChestSize.silver:
                return silver;
            case global::ChestSize.gold:
            case global::ChestSize.gold_premium:
            case global::ChestSize.pumpkin_premium:
            case global::ChestSize.harvest_premium:
            case global::ChestSize.winter_premium:
                return gold;
            case global::ChestSize.diamond:
            case global::ChestSize.diamond_premium:
                return diamond;
            case global::ChestSize.supermagical:
            case global::ChestSize.supermagical_premium:
            case global::ChestSize.ender:
                return supermagical;
            default:
                return iron;
        }
    }

    /// <summary>
    /// For these kinds, CalculateRolls turns a companion win into a seasonal item and a treasure
    /// win into a seasonal treasure.
    /// </summary>
    static bool IsSeasonalChest(global::ChestSize chestSize)
    {
        return chestSize == global::ChestSize.pumpkin || chestSize == global::ChestSize.pumpkin_free || chestSize == global::ChestSize.pumpkin_premium
            || chestSize == global::ChestSize.harvest_small || chestSize == global::ChestSize.harvest_free || chestSize == global::ChestSize.harvest_premium
            || chestSize == global::ChestSize.winter_small || chestSize == global::ChestSize.winter_free || chestSize == global::ChestSize.winter_premium;
    }

    /// <summary>
    /// Rolls a chest's contents: BLOCK_STACKS stacks of blocks from the unlocked biomes (each stack
    /// rare with RARE_CHANCE), then a companion (a seasonal item for a seasonal chest), a treasure
    /// (a seasonal treasure) and a locked block-bought pickaxe, each by its own chance.
    /// </summary>
    public void CalculateRolls(global::ChestSize chestSize)
    {
        DropTable table = overrideDropData ?? DropTableFor(chestSize);
        Biomes topBiome = BiomeController.TopBiomeUnlocked();
        bool seasonal = IsSeasonalChest(chestSize);

        // size is always set to Brown; chestSize only chooses the table and the seasonal swaps.
        size = ChestSize.Brown;
        genPickaxe = null;
        genPPScompanion = null;
        genSeasonalItem = null;
        genChestTreasure = null;
        genSeasonalTreasure = null;
        genSeasonalSpecial = null;

        List<BlockIndex> commonBlocks = new List<BlockIndex>();
        // Walks biome indices 0 through topBiome inclusive, skipping locked biomes and those
        // without a BiomeDef entry. Contains keeps a block shared by two biomes from being listed
        // twice, so every common block has equal odds.
        for (int b = 0; b <= (int)topBiome; b++)
        {
            if (!GameData.biomesUnlocked[b] || !GameBalance.gameBalance.BiomeDef.ContainsKey((Biomes)b))
                continue;
            foreach (BlockIndex block in GameBalance.gameBalance.BiomeDef[(Biomes)b].Keys)
            {
                if (!BlockLevelManager.IsBlockRare(block) && !commonBlocks.Contains(block))
                    commonBlocks.Add(block);
            }
        }
        // This adds 1 because RareBlocks_UpToBiome takes an exclusive bound, which brings in the
        // top unlocked biome's rare blocks. That method filters by BiomeAffinity, not by
        // biomesUnlocked.
        List<BlockIndex> rareBlocks = RareBlocks_UpToBiome((Biomes)((int)topBiome + 1));

        List<BlockIndex> blocks = new List<BlockIndex>();
        List<int> quantities = new List<int>();
        for (int i = 0; i < table.BLOCK_STACKS; i++)
        {
            // Short-circuit order matters here. With no common blocks, every stack is rare and no
            // chance is rolled. With no rare blocks, the common branch runs. For example, with
            // RARE_CHANCE 0.25, about one stack in four is rare.
            if (rareBlocks.Count > 0 && (commonBlocks.Count == 0 || ResourceManager.RollForChance(table.RARE_CHANCE)))
            {
                // The int Range excludes Count, so the index runs 0 to Count-1.
                blocks.Add(rareBlocks[UnityEngine.Random.Range(0, rareBlocks.Count)]);
                quantities.Add(UnityEngine.Random.Range(table.BLOCK_RARE_MIN, table.BLOCK_RARE_MAX));
            }
            else if (commonBlocks.Count > 0)
            {
                blocks.Add(commonBlocks[UnityEngine.Random.Range(0, commonBlocks.Count)]);
                quantities.Add(UnityEngine.Random.Range(table.BLOCK_MIN, table.BLOCK_MAX));
            }
        }
        generatedBlocks = blocks.ToArray();
        blockQuantity = quantities.ToArray();

        // The companion, treasure and pickaxe rolls are independent, so one chest can hold all
        // three.
        if (ResourceManager.RollForChance(table.COMPANION_CHANCE))
        {
            if (seasonal)
                genSeasonalItem = RandomValue<SeasonalItem>();
            else
                genPPScompanion = RandomValue<Struts.PPSCompanion>();
        }

        if (ResourceManager.RollForChance(table.TREASURE_CHANCE))
        {
            if (seasonal)
                genSeasonalTreasure = RandomValue<SeasonalTreasure>();
            else
                genChestTreasure = RandomValue<Struts.ChestTreasure>();
        }

        if (ResourceManager.RollForChance(table.PICKAXE_CHANCE))
        {
            List<Pickaxe> lockedPickaxes = new List<Pickaxe>();
            foreach (KeyValuePair<Pickaxe, PickaxeController.PickaxeBlueprint> pick in GameBalance.gameBalance.PickaxeDef)
            {
                // Candidates are pickaxes that are still locked and cost blocks. If none remain, a
                // won roll gives no pickaxe.
                if (!GameData.pickaxesUnlocked[(int)pick.Key] && pick.Value.blockCost > 0)
                    lockedPickaxes.Add(pick.Key);
            }
            if (lockedPickaxes.Count > 0)
                genPickaxe = lockedPickaxes[UnityEngine.Random.Range(0, lockedPickaxes.Count)];
        }
    }

    /// <summary>
    /// Picks a uniformly random member of enum T; Random.Range with ints excludes values.Length.
    /// </summary>
    static T RandomValue<T>() where T : struct, Enum
    {
        T[] values = (T[])Enum.GetValues(typeof(T));
        return values[UnityEngine.Random.Range(0, values.Length)];
    }

    /// <summary>
    /// The rare blocks of the ordinary biomes before upToBiome, leaving out mythical and seasonal
    /// ones.
    /// </summary>
    public static List<BlockIndex> RareBlocks_UpToBiome(Biomes upToBiome)
    {
        List<BlockIndex> rareBlocks = new List<BlockIndex>();
        foreach (KeyValuePair<BlockIndex, BlockData> block in BlockLevelManager.BlockDataDict)
        {
            BlockData data = block.Value;
            // The strict < leaves out upToBiome itself; for example, upToBiome 3 keeps affinities
            // 0, 1 and 2.
            if ((int)data.BiomeAffinity < (int)upToBiome
                && !BiomeController.IsBiomeSpecialNonCannon(data.BiomeAffinity)
                && BlockLevelManager.IsBlockRare(block.Key)
                && !data.isMythicalBlock && !data.IsSeasonal)
            {
                rareBlocks.Add(block.Key);
            }
        }
        return rareBlocks;
    }
}
