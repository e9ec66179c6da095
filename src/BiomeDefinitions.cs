/*
 * Defines one Biome subclass per biome, each of which calls InitBlockData from its constructor to
 * set up that biome's blocks and stats. Most versions set biomeLocation and create a new
 * currentBlocks list. They then pass the list to Biome.BiomeStatCalculation, which returns a
 * damage figure through a ref parameter. That figure gives biomeIdleMaxHit and, in most biomes,
 * BlockHealthRarityRatio, and a PPS ceiling is built from gear values and prestige level. Last,
 * the first block in the list becomes currentBlock if none is selected yet. Yogg instead fills its
 * state through BiomeYogCreate.
 */
using System.Collections.Generic;

// Biome definitions. Each biome sets up its block data when constructed,
// storing the relevant block information in the shared Biome state.

public class Plain : Biome
{
    /// <summary>
    /// InitBlockData is virtual and is called here, so it runs after the Biome base constructor has
    /// finished and the biome is ready to use as soon as it is built.
    /// </summary>
    public Plain()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Plain;
        double stableDamage = 0;


        // A new list is created on every call, so running InitBlockData again starts with an empty
        // list instead of adding to blocks left from an earlier run.
        currentBlocks = new List<Block>();
        // The value 10 lasts only until the calculated cap replaces it a few lines below.
        biomeIdleMaxHit = 10;

        // stableDamage starts at 0 and receives its real value through the ref argument.
        // currentBlocks is the same list object stored on the biome, so anything added to it stays
        // on the biome.
        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        // The idle hit cap is a fraction of the calculated damage. For example, if stableDamage is
        // 500 and IdleDamagePercentCap is 0.2, biomeIdleMaxHit is 100.
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        // The ceiling is twice this biome's best gear PPS plus a per-prestige bonus. For example,
        // a gear value of 40, prestige level 3 and 5 per prestige give 80 + 15 = 95.
        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + (PrestigeController.Level * MaxPPSValuePerPrestige);

        // A block that is already selected is kept when InitBlockData runs again. If nothing is
        // selected, indexing the list needs at least one block in it, or an
        // ArgumentOutOfRangeException is thrown.
        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Desert : Biome
{

    public Desert()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Desert;
        double stableDamage = 0;

        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        // The same stableDamage figure is stored as BlockHealthRarityRatio, so the ratio and the
        // idle cap always come from one calculation.
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Snow : Biome
{

    public Snow()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Snow;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        Biome.BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + 
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Cave : Biome
{

    public Cave()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Cave;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        Biome.BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        // Multiplication binds before addition, so this gives the same result as the bracketed
        // form used in the other biomes.
        CurrentPPSThresholdMax = MaxGearWeaponPPSValue[biomeLocation] * 2 + 
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Nether : Biome
{
    public Nether()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Nether;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        Biome.BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) +
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Mesa : Biome
{
    public Mesa()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Mesa;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + 
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Jungle : Biome
{
    public Jungle()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Jungle;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + 
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Ocean : Biome
{
    public Ocean()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Ocean;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) +
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Moon : Biome
{
    public Moon()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Moon;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        Biome.BiomeStatCalculation(biomeLocation, ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) + 
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Winter : Biome
{
    public Winter()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Snow;
        double stableDamage = 0;
        currentBlocks = new List<Block>();
        biomeIdleMaxHit = 10;

        Biome.BiomeStatCalculation(Biomes.Winter, 
            ref stableDamage, currentBlocks);
        BlockHealthRarityRatio = stableDamage;
        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;

        CurrentPPSThresholdMax = (MaxGearWeaponPPSValue[biomeLocation] * 2) +
            (PrestigeController.Level * MaxPPSValuePerPrestige);

        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}

public class Yogg : Biome
{
    public Yogg()
    {
        InitBlockData();
    }

    public override void InitBlockData()
    {
        biomeLocation = Biomes.Yogg;
        double stableDamage = 0;
        // Here BiomeYogCreate takes the place of creating the list and calling the stat
        // calculation. stableDamage is never passed to anything, so both assignments below store
        // 0.
        BiomeYogCreate();
        biomeIdleMaxHit = 10;
        BlockHealthRarityRatio = stableDamage;

        biomeIdleMaxHit = stableDamage * IdleDamagePercentCap;
        // currentBlocks is not created in this method, so it must already contain at least one
        // block, either from BiomeYogCreate or from earlier, before the first element can be read.
        if (currentBlock == null)
        {
            currentBlock = currentBlocks[0];
        }
    }
}
