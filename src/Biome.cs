using System;
using System.Collections.Generic;

/// <summary>
/// A biome at run time (BiomeController.BiomeCollection holds one per Biomes value): the blocks
/// that can come in it, from its table in GameBalance.BiomeDef (which
/// BlockLevelManager.AddBlockToBiome/RemoveBlockFromBiome edit for events and the day/night
/// cycle), and the block being mined in it.
/// </summary>
public class Biome
{
    public Biomes biomeLocation;
    public bool isDayNightEnabled;

    public List<Block> currentBlocks = new List<Block>();
    /// <summary>
    /// The block being mined here; kept when the block data is rebuilt, so switching biomes and
    /// back finds the same block.
    /// </summary>
    public Block currentBlock;

    // The members the one-class-per-biome subclasses (BiomeController.2.cs) set up.
    public static Dictionary<Biomes, double> MaxGearWeaponPPSValue = new Dictionary<Biomes, double>();
    public double IdleDamagePercentCap = 0.5d;
    public int MaxPPSValuePerPrestige = 20;
    public double CurrentPPSThresholdMax;
    public double BlockHealthRarityRatio;
    public double biomeIdleMaxHit;

    public Biomes getBiomeType()
    {
        return biomeLocation;
    }

    /// <summary>
    /// Rebuilds currentBlocks from the biome's table in the balance (with the blocks events and
    /// the day/night cycle added or removed). The block being mined is kept; a biome with none
    /// starts on its first block.
    /// </summary>
    public virtual void InitBlockData()
    {
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        if (currentBlock == null && currentBlocks.Count > 0)
        {
            currentBlock = currentBlocks[0];
        }
    }

    /// <summary>
    /// Picking the biome already shown: the block list is rebuilt and the block on screen stays.
    /// </summary>
    public void RefreshBiome()
    {
        InitBlockData();
    }

    /// <summary>
    /// Fills blockList with the blocks that can come in the biome and gives back, in
    /// stableDamage, the weighted mean block health there (the damage a hit needs to break an
    /// average block).
    /// </summary>
    public static void BiomeStatCalculation(Biomes biome, ref double stableDamage, List<Block> blockList)
    {
        blockList.AddRange(BlockLevelManager.GetBlocksForBiome(biome));
        double weightSum = 0;
        double healthSum = 0;
        foreach (Block block in blockList)
        {
            weightSum += block.BlockBaseWeight;
            healthSum += (double)block.BlockBaseWeight * block.BlockBaseHealth;
        }
        stableDamage = weightSum > 0 ? healthSum / weightSum : 0;
    }

    /// <summary>
    /// A block list with every block of every biome in it (Runic left out), each once.
    /// </summary>
    public void BiomeYogCreate()
    {
        currentBlocks = new List<Block>();
        HashSet<BlockIndex> seen = new HashSet<BlockIndex>();
        foreach (Dictionary<BlockIndex, Block> biomeBlocks in GameBalance.gameBalance.BiomeDef.Values)
        {
            foreach (Block block in biomeBlocks.Values)
            {
                if (block.BlockType != BlockIndex.Runic && seen.Add(block.BlockType))
                {
                    currentBlocks.Add(block);
                }
            }
        }
    }

    /// <summary>
    /// The blocks mined here while the game was away: the picks per second (capped at
    /// biomeIdleMaxHit when that is set) over the seconds, shared out by block weight and divided
    /// by each block's health. The result goes to the callback.
    /// </summary>
    public void BackgroundBlocks(int seconds, Action<Dictionary<BlockIndex, int>> callback)
    {
        if (currentBlocks.Count == 0)
        {
            InitBlockData();
        }

        double damagePerSecond = GameData.picksPS;
        if (biomeIdleMaxHit > 0)
        {
            damagePerSecond = Math.Min(damagePerSecond, biomeIdleMaxHit);
        }

        double totalDamage = damagePerSecond * Math.Max(0, seconds);
        double weightSum = 0;
        foreach (Block block in currentBlocks)
        {
            weightSum += block.BlockBaseWeight;
        }

        Dictionary<BlockIndex, int> blocks = new Dictionary<BlockIndex, int>();
        foreach (Block block in currentBlocks)
        {
            if (weightSum <= 0 || block.BlockBaseWeight <= 0)
                continue;
            double health = BlockLevelManager.ScaledBlockHealth(block);
            int count = (int)Math.Floor(totalDamage * (block.BlockBaseWeight / weightSum) / health);
            if (count > 0)
            {
                blocks[block.BlockType] = count;
            }
        }

        if (callback != null)
        {
            callback(blocks);
        }
    }
}
