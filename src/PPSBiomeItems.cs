/*
 * A fixed biome-to-items table is inverted by the static constructor into an item-to-biome lookup,
 * which the rate and cost methods use. The rate grows with the square of the biome's enum value
 * plus one and linearly with level. The price is paid in a PPSGear biome block, with the amount
 * scaled by ItemCostTiers.
 */
using System.Collections.Generic;

/// <summary>
/// The biome items: each belongs to one biome, is paid in that biome's block and gives its
/// biome's rate per level: 2 * (biome number + 1) squared, counting the Plain as 0.
/// </summary>
public static class PPSBiomeItems
{
    public const string biomeItemTexPath = "Textures/Items/Biome/";

    /// <summary>
    /// The order within each array fixes the order of the indexes GetIntIndexesForBiome returns.
    /// </summary>
    static readonly Dictionary<Biomes, BiomeItem[]> biomeItemMap = new Dictionary<Biomes, BiomeItem[]>
    {
        { Biomes.Plain, new[] { BiomeItem.Lead, BiomeItem.CarrotOnAStick, BiomeItem.DandelionFlower } },
        { Biomes.Desert, new[] { BiomeItem.CactusShield, BiomeItem.WaterCanteen, BiomeItem.HeadScarf } },
        { Biomes.Snow, new[] { BiomeItem.SnowBall, BiomeItem.WinterGloves, BiomeItem.IceSculpture } },
        { Biomes.Cave, new[] { BiomeItem.MiningLamp, BiomeItem.IronBucket, BiomeItem.SiftingPan } },
        { Biomes.Nether, new[] { BiomeItem.BlazeRod, BiomeItem.NetherWart, BiomeItem.NetherStar } },
        { Biomes.Mesa, new[] { BiomeItem.HardenedClayBowl, BiomeItem.ClayPot, BiomeItem.SharpeningStone } },
        { Biomes.Jungle, new[] { BiomeItem.JungleSpear, BiomeItem.OrchidFlower, BiomeItem.Coffee } },
        { Biomes.Ocean, new[] { BiomeItem.Harpoon, BiomeItem.Divinghelmet, BiomeItem.Seashell } },
        { Biomes.Moon, new[] { BiomeItem.SpaceHelmet, BiomeItem.AsteroidKey, BiomeItem.TinFoilHat } },
        { Biomes.Mars, new[] { BiomeItem.AlienEgg, BiomeItem.Binoculars, BiomeItem.Paper } },
        { Biomes.Volcano, new[] { BiomeItem.DinoEgg, BiomeItem.TopazIdol, BiomeItem.Lantern } },
        { Biomes.TwilightForest, new[] { BiomeItem.AncientMap, BiomeItem.MagicConch, BiomeItem.EggTimer } },
        { Biomes.TheEnd, new[] { BiomeItem.GoldenRecord, BiomeItem.NetheriteBow } },
        { Biomes.Wasteland, new[] { BiomeItem.PumpkinSpice } },
        { Biomes.Sky, new[] { BiomeItem.SnowCone } },
        { Biomes.HerobrineLair, new[] { BiomeItem.Starfish } }
    };

    /// <summary>
    /// Looking up an item absent from biomeItemMap throws KeyNotFoundException in every method that
    /// reads this dictionary.
    /// </summary>
    static readonly Dictionary<BiomeItem, Biomes> itemBiome = new Dictionary<BiomeItem, Biomes>();

    static PPSBiomeItems()
    {
        foreach (KeyValuePair<Biomes, BiomeItem[]> entry in biomeItemMap)
        {
            foreach (BiomeItem item in entry.Value)
            {
                itemBiome[item] = entry.Key;
            }
        }
    }

    public static Biomes GetBiomeForItem(BiomeItem item)
    {
        return itemBiome[item];
    }

    public static int[] GetIntIndexesForBiome(Biomes biome)
    {
        BiomeItem[] items;
        if (!biomeItemMap.TryGetValue(biome, out items))
        {
            // A biome with no entry gets an empty array rather than null.
            return new int[0];
        }
        int[] indexes = new int[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            indexes[i] = (int)items[i];
        }
        return indexes;
    }

    public static double GetPPSrateForItem(BiomeItem item, int level)
    {
        if (level < 1)
        {
            return 0d;
        }
        int biome = (int)itemBiome[item] + 1;
        // For an item whose biome has enum value 2 at level 3: (2 + 1) squared is 9, and 9 times 2
        // times 3 gives 54.
        return 2d * biome * biome * level;
    }

    /// <summary>The next level's price: the item's biome block (the End's for the special biomes).</summary>
    public static ItemCost GetCostForLevel(BiomeItem item, int level)
    {
        // Biome values past the last entry of PPSGear.biomeBlocks are clamped to it; with its 13
        // blocks, a value of 14 becomes 12 and pays in Endstone.
        int biome = System.Math.Min((int)itemBiome[item], PPSGear.biomeBlocks.Length - 1);
        // The base amount is 50 for every biome item, so only the level changes the price.
        return new ItemCost(PPSGear.biomeBlocks[biome], ItemCostTiers.ScaledCostForItem(50, level));
    }
}
