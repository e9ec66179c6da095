/*
 * Defines the whole game balance (pickaxe stats, per-biome block tables, biome unlock costs and
 * many scalar tuning values) as public instance fields of one serializable class, with a shared
 * static instance, gameBalance, that holds the active set and starts out as the compiled defaults.
 * A replacement balance comes either from a saved gb.json, via CheckLocalBalance, or from the
 * RetrieveGameBalance cloud script, via CheckCloudBalance. Both paths parse JSON away from the
 * caller through ThreadController. They then post the parsed instance back through the main-thread
 * dispatcher to InitGameBalance. That method accepts an instance only if its seed field equals a
 * hash recomputed from its own serialized fields and its major version string matches the build;
 * it then swaps the static instance and tells dependent controllers to refresh. Cloud balances
 * that are accepted are re-signed and written to gb.json, so a later local load can pick them up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using PlayFab;

/// <summary>
/// Every tunable number is a public instance field, so Json.NET serializes and deserializes the
/// whole set as one object. JsonProperty attributes give most scalars short keys. Fields without
/// the attribute, such as the version pair and the dictionaries, are written under their own field
/// names.
/// </summary>
public class GameBalance
{
    /// <summary>
    /// Starts as the instance built by the static constructor. It is replaced only in
    /// InitGameBalance, and only by an instance that passes IsValid and carries the current major
    /// version string.
    /// </summary>
    public static GameBalance gameBalance;
    /// <summary>
    /// Static fields are left out of Json.NET output, so this value is never part of a payload or
    /// of the hashed text. InitGameBalance compares a loaded instance's GameBalanceVersionString
    /// against it with plain string equality.
    /// </summary>
    public static string CurrentGameBalanceVersionString = "15";
    /// <summary>
    /// Only copied into each new instance's minor field. InitGameBalance never compares it, so it
    /// affects nothing beyond the GBMinorVer parameter sent to the cloud script.
    /// </summary>
    public static int CurrentGameBalanceMinorVersionNumber = 4;
    /// <summary>
    /// These instance copies are serialized and hashed with everything else. A deserialized payload
    /// overwrites them, which is how a loaded file or cloud result tells InitGameBalance which
    /// version it was built for.
    /// </summary>
    public string GameBalanceVersionString = CurrentGameBalanceVersionString;
    public int GameBalanceMinorVersionNumber = CurrentGameBalanceMinorVersionNumber;
    /// <summary>
    /// Written by SetHashAndVersion and checked by IsValid. Both set it to String.Empty before
    /// serializing, so the hash covers every other instance field but never itself. An empty value
    /// means the instance is unsigned, and IsValid rejects it without hashing.
    /// </summary>
    [JsonProperty("seed")] public string gameBalanceHash = String.Empty;

    /// <summary>
    /// Static field initializers run before this body, so the instance created here already copies
    /// version "15" and minor 4. Because a static constructor runs before any static member is
    /// first used, gameBalance holds the compiled defaults from the first read. It keeps them until
    /// a loaded balance is accepted.
    /// </summary>
    static GameBalance()
    {
        if (gameBalance == null)
        {
            gameBalance = new GameBalance();
        }
    }

    /// <summary>
    /// Keyed by Pickaxe, with each blueprint also built with its own key. Wood through Amethyst
    /// (except Molten) set baseDamage, critChance and blockCost; baseDamage rises at every step
    /// from 10 to 8000, while critChance sometimes dips, for example Trident 0.07 then Coral 0.065.
    /// Molten and every entry from Pumpkin on set only blockCost, ranging from 1 for Runic to 1000
    /// for Molten, so their other stats are whatever the blueprint constructor gives. dropTier is
    /// set only on Scarecrow (1), Bunny (100), and Yogg, Divine, Unstable, AntiChronos and
    /// FlameHammer (2).
    /// </summary>
    public Dictionary<Pickaxe, PickaxeController.PickaxeBlueprint> PickaxeDef = new Dictionary<Pickaxe, PickaxeController.PickaxeBlueprint>
    {
        {
            Pickaxe.Wood, new PickaxeController.PickaxeBlueprint(Pickaxe.Wood)
            {
                baseDamage = 10,
                critChance = 0.01f,
                blockCost = 25
            }
        },
        {
            Pickaxe.Clay, new PickaxeController.PickaxeBlueprint(Pickaxe.Clay)
            {
                baseDamage = 15,
                critChance = 0.01f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Cactus, new PickaxeController.PickaxeBlueprint(Pickaxe.Cactus)
            {
                baseDamage = 20,
                critChance = 0.02f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Sandstone, new PickaxeController.PickaxeBlueprint(Pickaxe.Sandstone)
            {
                baseDamage = 28,
                critChance = 0.025f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Birchwood, new PickaxeController.PickaxeBlueprint(Pickaxe.Birchwood)
            {
                baseDamage = 37,
                critChance = 0.025f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Ice, new PickaxeController.PickaxeBlueprint(Pickaxe.Ice)
            {
                baseDamage = 49,
                critChance = 0.025f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Stone, new PickaxeController.PickaxeBlueprint(Pickaxe.Stone)
            {
                baseDamage = 64,
                critChance = 0.03f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Iron, new PickaxeController.PickaxeBlueprint(Pickaxe.Iron)
            {
                baseDamage = 72,
                critChance = 0.03f,
                blockCost = 300
            }
        },
        {
            Pickaxe.Lapis, new PickaxeController.PickaxeBlueprint(Pickaxe.Lapis)
            {
                baseDamage = 80,
                critChance = 0.03f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Gold, new PickaxeController.PickaxeBlueprint(Pickaxe.Gold)
            {
                baseDamage = 88,
                critChance = 0.035f,
                blockCost = 150
            }
        },
        {
            Pickaxe.Diamond, new PickaxeController.PickaxeBlueprint(Pickaxe.Diamond)
            {
                baseDamage = 96,
                critChance = 0.04f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Emerald, new PickaxeController.PickaxeBlueprint(Pickaxe.Emerald)
            {
                baseDamage = 102,
                critChance = 0.04f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Glowstone, new PickaxeController.PickaxeBlueprint(Pickaxe.Glowstone)
            {
                baseDamage = 109,
                critChance = 0.043f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Ruby, new PickaxeController.PickaxeBlueprint(Pickaxe.Ruby)
            {
                baseDamage = 146,
                critChance = 0.045f,
                blockCost = 100
            }
        },
        {
            Pickaxe.RedSandstone, new PickaxeController.PickaxeBlueprint(Pickaxe.RedSandstone)
            {
                baseDamage = 183,
                critChance = 0.05f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Topaz, new PickaxeController.PickaxeBlueprint(Pickaxe.Topaz)
            {
                baseDamage = 244,
                critChance = 0.055f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Flower, new PickaxeController.PickaxeBlueprint(Pickaxe.Flower)
            {
                baseDamage = 305,
                critChance = 0.06f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Jade, new PickaxeController.PickaxeBlueprint(Pickaxe.Jade)
            {
                baseDamage = 406,
                critChance = 0.06f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Trident, new PickaxeController.PickaxeBlueprint(Pickaxe.Trident)
            {
                baseDamage = 507,
                critChance = 0.07f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Coral, new PickaxeController.PickaxeBlueprint(Pickaxe.Coral)
            {
                baseDamage = 618,
                critChance = 0.065f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Pearl, new PickaxeController.PickaxeBlueprint(Pickaxe.Pearl)
            {
                baseDamage = 729,
                critChance = 0.075f,
                blockCost = 100
            }
        },
        {
            Pickaxe.Moon, new PickaxeController.PickaxeBlueprint(Pickaxe.Moon)
            {
                baseDamage = 840,
                critChance = 0.08f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Asteroid, new PickaxeController.PickaxeBlueprint(Pickaxe.Asteroid)
            {
                baseDamage = 1023,
                critChance = 0.09f,
                blockCost = 200
            }
        },
        {
            Pickaxe.Alien, new PickaxeController.PickaxeBlueprint(Pickaxe.Alien)
            {
                baseDamage = 1206,
                critChance = 0.1f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Martian, new PickaxeController.PickaxeBlueprint(Pickaxe.Martian)
            {
                baseDamage = 1389,
                critChance = 0.11f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Opal, new PickaxeController.PickaxeBlueprint(Pickaxe.Opal)
            {
                baseDamage = 1843,
                critChance = 0.11f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Basalt, new PickaxeController.PickaxeBlueprint(Pickaxe.Basalt)
            {
                baseDamage = 2296,
                critChance = 0.12f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Cinnabar, new PickaxeController.PickaxeBlueprint(Pickaxe.Cinnabar)
            {
                baseDamage = 3045,
                critChance = 0.12f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Molten, new PickaxeController.PickaxeBlueprint(Pickaxe.Molten)
            {
                blockCost = 1000
            }
        },
        {
            Pickaxe.Mushroom, new PickaxeController.PickaxeBlueprint(Pickaxe.Mushroom)
            {
                baseDamage = 3791,
                critChance = 0.12f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Amber, new PickaxeController.PickaxeBlueprint(Pickaxe.Amber)
            {
                baseDamage = 5025,
                critChance = 0.13f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Endstone, new PickaxeController.PickaxeBlueprint(Pickaxe.Endstone)
            {
                baseDamage = 6259,
                critChance = 0.1f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Purpur, new PickaxeController.PickaxeBlueprint(Pickaxe.Purpur)
            {
                baseDamage = 7000,
                critChance = 0.1f,
                blockCost = 500
            }
        },
        {
            Pickaxe.Amethyst, new PickaxeController.PickaxeBlueprint(Pickaxe.Amethyst)
            {
                baseDamage = 8000,
                critChance = 0.1f,
                blockCost = 250
            }
        },
        {
            Pickaxe.Pumpkin, new PickaxeController.PickaxeBlueprint(Pickaxe.Pumpkin)
            {
                blockCost = 100
            }
        },
        {
            Pickaxe.Obsidian, new PickaxeController.PickaxeBlueprint(Pickaxe.Obsidian)
            {
                blockCost = 250
            }
        },
        {
            Pickaxe.Bedrock, new PickaxeController.PickaxeBlueprint(Pickaxe.Bedrock)
            {
                blockCost = 100
            }
        },
        {
            Pickaxe.Bone, new PickaxeController.PickaxeBlueprint(Pickaxe.Bone)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.BlackAndWhite, new PickaxeController.PickaxeBlueprint(Pickaxe.BlackAndWhite)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Chest, new PickaxeController.PickaxeBlueprint(Pickaxe.Chest)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.Torch, new PickaxeController.PickaxeBlueprint(Pickaxe.Torch)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.CookieStaff, new PickaxeController.PickaxeBlueprint(Pickaxe.CookieStaff)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Creep, new PickaxeController.PickaxeBlueprint(Pickaxe.Creep)
            {
                blockCost = 300
            }
        },
        {
            Pickaxe.Fire, new PickaxeController.PickaxeBlueprint(Pickaxe.Fire)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Glass, new PickaxeController.PickaxeBlueprint(Pickaxe.Glass)
            {
                blockCost = 100
            }
        },
        {
            Pickaxe.Candy, new PickaxeController.PickaxeBlueprint(Pickaxe.Candy)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Lightning, new PickaxeController.PickaxeBlueprint(Pickaxe.Lightning)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.Laser, new PickaxeController.PickaxeBlueprint(Pickaxe.Laser)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Rainbow, new PickaxeController.PickaxeBlueprint(Pickaxe.Rainbow)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.MythicHammer, new PickaxeController.PickaxeBlueprint(Pickaxe.MythicHammer)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Retro, new PickaxeController.PickaxeBlueprint(Pickaxe.Retro)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.PaintBrush, new PickaxeController.PickaxeBlueprint(Pickaxe.PaintBrush)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.CopperShard, new PickaxeController.PickaxeBlueprint(Pickaxe.CopperShard)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Firework, new PickaxeController.PickaxeBlueprint(Pickaxe.Firework)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Heart, new PickaxeController.PickaxeBlueprint(Pickaxe.Heart)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Yogg, new PickaxeController.PickaxeBlueprint(Pickaxe.Yogg)
            {
                blockCost = 20,
                dropTier = 2
            }
        },
        {
            Pickaxe.Potofgold, new PickaxeController.PickaxeBlueprint(Pickaxe.Potofgold)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Bunny, new PickaxeController.PickaxeBlueprint(Pickaxe.Bunny)
            {
                blockCost = 20,
                dropTier = 100
            }
        },
        {
            Pickaxe.SpookyLantern, new PickaxeController.PickaxeBlueprint(Pickaxe.SpookyLantern)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.Scarecrow, new PickaxeController.PickaxeBlueprint(Pickaxe.Scarecrow)
            {
                blockCost = 15,
                dropTier = 1
            }
        },
        {
            Pickaxe.Time, new PickaxeController.PickaxeBlueprint(Pickaxe.Time)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Sono, new PickaxeController.PickaxeBlueprint(Pickaxe.Sono)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Rockshield, new PickaxeController.PickaxeBlueprint(Pickaxe.Rockshield)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Glitch, new PickaxeController.PickaxeBlueprint(Pickaxe.Glitch)
            {
                blockCost = 20
            }
        },
        {
            Pickaxe.Leaf, new PickaxeController.PickaxeBlueprint(Pickaxe.Leaf)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.HarvestDinner, new PickaxeController.PickaxeBlueprint(Pickaxe.HarvestDinner)
            {
                blockCost = 15
            }
        },
        {
            Pickaxe.Divine, new PickaxeController.PickaxeBlueprint(Pickaxe.Divine)
            {
                blockCost = 20,
                dropTier = 2
            }
        },
        {
            Pickaxe.Unstable, new PickaxeController.PickaxeBlueprint(Pickaxe.Unstable)
            {
                blockCost = 20,
                dropTier = 2
            }
        },
        {
            Pickaxe.AntiChronos, new PickaxeController.PickaxeBlueprint(Pickaxe.AntiChronos)
            {
                blockCost = 20,
                dropTier = 2
            }
        },
        {
            Pickaxe.FlameHammer, new PickaxeController.PickaxeBlueprint(Pickaxe.FlameHammer)
            {
                blockCost = 20,
                dropTier = 2
            }
        },
        {
            Pickaxe.MagicWand, new PickaxeController.PickaxeBlueprint(Pickaxe.MagicWand)
            {
                blockCost = 250
            }
        },
        {
            Pickaxe.Circadian, new PickaxeController.PickaxeBlueprint(Pickaxe.Circadian)
            {
                blockCost = 100
            }
        },
        {
            Pickaxe.Aether, new PickaxeController.PickaxeBlueprint(Pickaxe.Aether)
            {
                blockCost = 250
            }
        },
        {
            Pickaxe.Radioactive, new PickaxeController.PickaxeBlueprint(Pickaxe.Radioactive)
            {
                blockCost = 100
            }
        },
        {
            Pickaxe.Cursed, new PickaxeController.PickaxeBlueprint(Pickaxe.Cursed)
            {
                blockCost = 250
            }
        },
        {
            Pickaxe.Runic, new PickaxeController.PickaxeBlueprint(Pickaxe.Runic)
            {
                blockCost = 1
            }
        },
        {
            Pickaxe.Gingerbread, new PickaxeController.PickaxeBlueprint(Pickaxe.Gingerbread)
            {
                blockCost = 10
            }
        },
        {
            Pickaxe.XmasTree, new PickaxeController.PickaxeBlueprint(Pickaxe.XmasTree)
            {
                blockCost = 15
            }
        },
    };

    /// <summary>
    /// Keyed first by Biomes, then by BlockIndex, and each Block repeats its key in BlockType.
    /// BlockBaseHealth climbs from 40-100 in Plain and Desert to 37555-43815 in TheEnd, while
    /// Wasteland, Sky and HerobrineLair use 800-900. Weight totals differ by biome: Plain, Desert
    /// and Snow each add up to 100000, Cave to 102000 and Nether to 97500. Moon's Cheese has weight
    /// 1, and Wasteland's NuclearWaste and DilutedWaste have both weight and luck weight set to 0.
    /// </summary>
    public Dictionary<Biomes, Dictionary<BlockIndex, Block>> BiomeDef =
        new Dictionary<Biomes, Dictionary<BlockIndex, Block>>
        {
            {
                Biomes.Plain, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Dirt, new Block
                        {
                            BlockType = BlockIndex.Dirt,
                            BlockBaseWeight = 44000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 50
                        }
                    },
                    {
                        BlockIndex.Wood, new Block
                        {
                            BlockType = BlockIndex.Wood,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 100
                        }
                    },
                    {
                        BlockIndex.Pumpkin, new Block
                        {
                            BlockType = BlockIndex.Pumpkin,
                            BlockBaseWeight = 3000,
                            BlockBaseLuckWeight = 100,
                            BlockBaseHealth = 100
                        }
                    },
                    {
                        BlockIndex.Clay, new Block
                        {
                            BlockType = BlockIndex.Clay,
                            BlockBaseWeight = 23000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 60
                        }
                    },
                }
            },
            {
                Biomes.Desert, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Sand, new Block
                        {
                            BlockType = BlockIndex.Sand,
                            BlockBaseWeight = 57000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 80
                        }
                    },
                    {
                        BlockIndex.Cactus, new Block
                        {
                            BlockType = BlockIndex.Cactus,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 60
                        }
                    },
                    {
                        BlockIndex.Sandstone, new Block
                        {
                            BlockType = BlockIndex.Sandstone,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 100
                        }
                    },
                    {
                        BlockIndex.Glass, new Block
                        {
                            BlockType = BlockIndex.Glass,
                            BlockBaseWeight = 3000,
                            BlockBaseLuckWeight = 100,
                            BlockBaseHealth = 40
                        }
                    },
                }
            },
            {
                Biomes.Snow, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Snow, new Block
                        {
                            BlockType = BlockIndex.Snow,
                            BlockBaseWeight = 50000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 146
                        }
                    },
                    {
                        BlockIndex.Ice, new Block
                        {
                            BlockType = BlockIndex.Ice,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 110
                        }
                    },
                    {
                        BlockIndex.Birchwood, new Block
                        {
                            BlockType = BlockIndex.Birchwood,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 256
                        }
                    },
                    {
                        BlockIndex.Sapphire, new Block
                        {
                            BlockType = BlockIndex.Sapphire,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 100,
                            BlockBaseHealth = 256
                        }
                    },
                }
            },
            {
                Biomes.Cave, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Bedrock, new Block
                        {
                            BlockType = BlockIndex.Bedrock,
                            BlockBaseWeight = 2000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 2230
                        }
                    },
                    {
                        BlockIndex.Gravel, new Block
                        {
                            BlockType = BlockIndex.Gravel,
                            BlockBaseWeight = 12000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 319
                        }
                    },
                    {
                        BlockIndex.Coal, new Block
                        {
                            BlockType = BlockIndex.Coal,
                            BlockBaseWeight = 12000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Diamond, new Block
                        {
                            BlockType = BlockIndex.Diamond,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Emerald, new Block
                        {
                            BlockType = BlockIndex.Emerald,
                            BlockBaseWeight = 3000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Gold, new Block
                        {
                            BlockType = BlockIndex.Gold,
                            BlockBaseWeight = 7000,
                            BlockBaseLuckWeight = 40,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Iron, new Block
                        {
                            BlockType = BlockIndex.Iron,
                            BlockBaseWeight = 14000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Redstone, new Block
                        {
                            BlockType = BlockIndex.Redstone,
                            BlockBaseWeight = 7000,
                            BlockBaseLuckWeight = 30,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Lapis, new Block
                        {
                            BlockType = BlockIndex.Lapis,
                            BlockBaseWeight = 12000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 510
                        }
                    },
                    {
                        BlockIndex.Stone, new Block
                        {
                            BlockType = BlockIndex.Stone,
                            BlockBaseWeight = 22000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 382
                        }
                    },
                    {
                        BlockIndex.Obsidian, new Block
                        {
                            BlockType = BlockIndex.Obsidian,
                            BlockBaseWeight = 6000,
                            BlockBaseLuckWeight = 35,
                            BlockBaseHealth = 1275
                        }
                    },
                }
            },
            {
                Biomes.Nether, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Netherquartz, new Block
                        {
                            BlockType = BlockIndex.Netherquartz,
                            BlockBaseWeight = 11000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 761
                        }
                    },
                    {
                        BlockIndex.Netherbrick, new Block
                        {
                            BlockType = BlockIndex.Netherbrick,
                            BlockBaseWeight = 10000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 869
                        }
                    },
                    {
                        BlockIndex.Netherrack, new Block
                        {
                            BlockType = BlockIndex.Netherrack,
                            BlockBaseWeight = 24000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 869
                        }
                    },
                    {
                        BlockIndex.Soulsand, new Block
                        {
                            BlockType = BlockIndex.Soulsand,
                            BlockBaseWeight = 32500,
                            BlockBaseLuckWeight = 30,
                            BlockBaseHealth = 652
                        }
                    },
                    {
                        BlockIndex.Glowstone, new Block
                        {
                            BlockType = BlockIndex.Glowstone,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 435
                        }
                    },
                    {
                        BlockIndex.Ruby, new Block
                        {
                            BlockType = BlockIndex.Ruby,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 978
                        }
                    },
                }
            },
            {
                Biomes.Mesa, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Redsand, new Block
                        {
                            BlockType = BlockIndex.Redsand,
                            BlockBaseWeight = 28000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 914
                        }
                    },
                    {
                        BlockIndex.Redsandstone, new Block
                        {
                            BlockType = BlockIndex.Redsandstone,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 1279
                        }
                    },
                    {
                        BlockIndex.Hardenedclay, new Block
                        {
                            BlockType = BlockIndex.Hardenedclay,
                            BlockBaseWeight = 25000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 1097
                        }
                    },
                    {
                        BlockIndex.RedCactus, new Block
                        {
                            BlockType = BlockIndex.RedCactus,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 914
                        }
                    },
                    {
                        BlockIndex.Topaz, new Block
                        {
                            BlockType = BlockIndex.Topaz,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 1645
                        }
                    },
                }
            },
            {
                Biomes.Jungle, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Coffeebeans, new Block
                        {
                            BlockType = BlockIndex.Coffeebeans,
                            BlockBaseWeight = 24000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 2135
                        }
                    },
                    {
                        BlockIndex.Dandelion, new Block
                        {
                            BlockType = BlockIndex.Dandelion,
                            BlockBaseWeight = 28000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 2441
                        }
                    },
                    {
                        BlockIndex.Podzol, new Block
                        {
                            BlockType = BlockIndex.Podzol,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 1525
                        }
                    },
                    {
                        BlockIndex.Junglelog, new Block
                        {
                            BlockType = BlockIndex.Junglelog,
                            BlockBaseWeight = 14000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 2746
                        }
                    },
                    {
                        BlockIndex.Orchid, new Block
                        {
                            BlockType = BlockIndex.Orchid,
                            BlockBaseWeight = 10000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 2441
                        }
                    },
                    {
                        BlockIndex.Jade, new Block
                        {
                            BlockType = BlockIndex.Jade,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 40,
                            BlockBaseHealth = 2135
                        }
                    },
                }
            },
            {
                Biomes.Ocean, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Sponge, new Block
                        {
                            BlockType = BlockIndex.Sponge,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 3041
                        }
                    },
                    {
                        BlockIndex.Coral, new Block
                        {
                            BlockType = BlockIndex.Coral,
                            BlockBaseWeight = 27000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 3548
                        }
                    },
                    {
                        BlockIndex.OceanSand, new Block
                        {
                            BlockType = BlockIndex.OceanSand,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 2534
                        }
                    },
                    {
                        BlockIndex.Prismarine, new Block
                        {
                            BlockType = BlockIndex.Prismarine,
                            BlockBaseWeight = 10000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 3548
                        }
                    },
                    {
                        BlockIndex.Liverock, new Block
                        {
                            BlockType = BlockIndex.Liverock,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 4055
                        }
                    },
                    {
                        BlockIndex.Pearl, new Block
                        {
                            BlockType = BlockIndex.Pearl,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 30,
                            BlockBaseHealth = 4562
                        }
                    },
                }
            },
            {
                Biomes.Moon, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Moonrock, new Block
                        {
                            BlockType = BlockIndex.Moonrock,
                            BlockBaseWeight = 32000,
                            BlockBaseLuckWeight = 1,
                            BlockBaseHealth = 5879
                        }
                    },
                    {
                        BlockIndex.Aluminum, new Block
                        {
                            BlockType = BlockIndex.Aluminum,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 1,
                            BlockBaseHealth = 6719
                        }
                    },
                    {
                        BlockIndex.Diorite, new Block
                        {
                            BlockType = BlockIndex.Diorite,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 1,
                            BlockBaseHealth = 4199
                        }
                    },
                    {
                        BlockIndex.Alienooze, new Block
                        {
                            BlockType = BlockIndex.Alienooze,
                            BlockBaseWeight = 4000,
                            BlockBaseLuckWeight = 5,
                            BlockBaseHealth = 7558
                        }
                    },
                    {
                        BlockIndex.Meteor, new Block
                        {
                            BlockType = BlockIndex.Meteor,
                            BlockBaseWeight = 7500,
                            BlockBaseLuckWeight = 5,
                            BlockBaseHealth = 5879
                        }
                    },
                    {
                        BlockIndex.Cheese, new Block
                        {
                            BlockType = BlockIndex.Cheese,
                            BlockBaseWeight = 1,
                            BlockBaseLuckWeight = 2,
                            BlockBaseHealth = 12597
                        }
                    },
                }
            },
            {
                Biomes.Mars, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Opal, new Block
                        {
                            BlockType = BlockIndex.Opal,
                            BlockBaseWeight = 6000,
                            BlockBaseLuckWeight = 40,
                            BlockBaseHealth = 9724
                        }
                    },
                    {
                        BlockIndex.AlienCrystal, new Block
                        {
                            BlockType = BlockIndex.AlienCrystal,
                            BlockBaseWeight = 4000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 11114
                        }
                    },
                    {
                        BlockIndex.CarbonIce, new Block
                        {
                            BlockType = BlockIndex.CarbonIce,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 4168
                        }
                    },
                    {
                        BlockIndex.CarbonSnow, new Block
                        {
                            BlockType = BlockIndex.CarbonSnow,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 6946
                        }
                    },
                    {
                        BlockIndex.MartianSoil, new Block
                        {
                            BlockType = BlockIndex.MartianSoil,
                            BlockBaseWeight = 32000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 8335
                        }
                    },
                    {
                        BlockIndex.Granite, new Block
                        {
                            BlockType = BlockIndex.Granite,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 9724
                        }
                    },
                }
            },
            {
                Biomes.Volcano, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Rhyolite, new Block
                        {
                            BlockType = BlockIndex.Rhyolite,
                            BlockBaseWeight = 11000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 13774
                        }
                    },
                    {
                        BlockIndex.Pumice, new Block
                        {
                            BlockType = BlockIndex.Pumice,
                            BlockBaseWeight = 11000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 13774
                        }
                    },
                    {
                        BlockIndex.Andesite, new Block
                        {
                            BlockType = BlockIndex.Andesite,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 13774
                        }
                    },
                    {
                        BlockIndex.Basalt, new Block
                        {
                            BlockType = BlockIndex.Basalt,
                            BlockBaseWeight = 10000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 16070
                        }
                    },
                    {
                        BlockIndex.MagmaBlock, new Block
                        {
                            BlockType = BlockIndex.MagmaBlock,
                            BlockBaseWeight = 32000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 16070
                        }
                    },
                    {
                        BlockIndex.VolcanicQuartz, new Block
                        {
                            BlockType = BlockIndex.VolcanicQuartz,
                            BlockBaseWeight = 4000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 16070
                        }
                    },
                    {
                        BlockIndex.Cinnabar, new Block
                        {
                            BlockType = BlockIndex.Cinnabar,
                            BlockBaseWeight = 6000,
                            BlockBaseLuckWeight = 40,
                            BlockBaseHealth = 18365
                        }
                    },
                }
            },
            {
                Biomes.TwilightForest, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Amber, new Block
                        {
                            BlockType = BlockIndex.Amber,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 30331
                        }
                    },
                    {
                        BlockIndex.DawnStone, new Block
                        {
                            BlockType = BlockIndex.DawnStone,
                            BlockBaseWeight = 7000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 26539
                        }
                    },
                    {
                        BlockIndex.DuskStone, new Block
                        {
                            BlockType = BlockIndex.DuskStone,
                            BlockBaseWeight = 7000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 26539
                        }
                    },
                    {
                        BlockIndex.RedMushroom, new Block
                        {
                            BlockType = BlockIndex.RedMushroom,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 22748
                        }
                    },
                    {
                        BlockIndex.GreenMushroom, new Block
                        {
                            BlockType = BlockIndex.GreenMushroom,
                            BlockBaseWeight = 1000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 22748
                        }
                    },
                    {
                        BlockIndex.BrownMushroom, new Block
                        {
                            BlockType = BlockIndex.BrownMushroom,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 22748
                        }
                    },
                    {
                        BlockIndex.CursedEarth, new Block
                        {
                            BlockType = BlockIndex.CursedEarth,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 40,
                            BlockBaseHealth = 18957
                        }
                    },
                    {
                        BlockIndex.Mycelium, new Block
                        {
                            BlockType = BlockIndex.Mycelium,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 18957
                        }
                    },
                    {
                        BlockIndex.AcaciaWood, new Block
                        {
                            BlockType = BlockIndex.AcaciaWood,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 22748
                        }
                    },
                }
            },
            {
                Biomes.TheEnd, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Purpur, new Block
                        {
                            BlockType = BlockIndex.Purpur,
                            BlockBaseWeight = 22000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 37555
                        }
                    },
                    {
                        BlockIndex.Endstone, new Block
                        {
                            BlockType = BlockIndex.Endstone,
                            BlockBaseWeight = 35000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 43815
                        }
                    },
                    {
                        BlockIndex.EndstoneBricks, new Block
                        {
                            BlockType = BlockIndex.EndstoneBricks,
                            BlockBaseWeight = 30000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 43815
                        }
                    },
                    {
                        BlockIndex.ChorusFlower, new Block
                        {
                            BlockType = BlockIndex.ChorusFlower,
                            BlockBaseWeight = 22000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 37555
                        }
                    },
                    {
                        BlockIndex.ChorusPlant, new Block
                        {
                            BlockType = BlockIndex.ChorusPlant,
                            BlockBaseWeight = 25000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 37555
                        }
                    },
                    {
                        BlockIndex.Amethyst, new Block
                        {
                            BlockType = BlockIndex.Amethyst,
                            BlockBaseWeight = 10000,
                            BlockBaseLuckWeight = 25,
                            BlockBaseHealth = 43815
                        }
                    },
                    {
                        BlockIndex.Enderium, new Block
                        {
                            BlockType = BlockIndex.Enderium,
                            BlockBaseWeight = 6000,
                            BlockBaseLuckWeight = 30,
                            BlockBaseHealth = 43815
                        }
                    },
                }
            },
            {
                Biomes.Wasteland, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Uranium, new Block
                        {
                            BlockType = BlockIndex.Uranium,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 900
                        }
                    },
                    {
                        BlockIndex.Saltpeter, new Block
                        {
                            BlockType = BlockIndex.Saltpeter,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.Thorium, new Block
                        {
                            BlockType = BlockIndex.Thorium,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.NuclearWaste, new Block
                        {
                            BlockType = BlockIndex.NuclearWaste,
                            BlockBaseWeight = 0,
                            BlockBaseLuckWeight = 0,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.DilutedWaste, new Block
                        {
                            BlockType = BlockIndex.DilutedWaste,
                            BlockBaseWeight = 0,
                            BlockBaseLuckWeight = 0,
                            BlockBaseHealth = 800
                        }
                    }
                }
            },
            {
                Biomes.Sky, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.SkyDust, new Block
                        {
                            BlockType = BlockIndex.SkyDust,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 900
                        }
                    },
                    {
                        BlockIndex.SkyShard, new Block
                        {
                            BlockType = BlockIndex.SkyShard,
                            BlockBaseWeight = 20000,
                            BlockBaseLuckWeight = 10,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.SkyStone, new Block
                        {
                            BlockType = BlockIndex.SkyStone,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.EtherealPlanks, new Block
                        {
                            BlockType = BlockIndex.EtherealPlanks,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 200,
                            BlockBaseHealth = 800
                        }
                    }
                }
            },
            {
                Biomes.HerobrineLair, new Dictionary<BlockIndex, Block>
                {
                    {
                        BlockIndex.Book, new Block
                        {
                            BlockType = BlockIndex.Book,
                            BlockBaseWeight = 5000,
                            BlockBaseLuckWeight = 20,
                            BlockBaseHealth = 900
                        }
                    },
                    {
                        BlockIndex.CursedBook, new Block
                        {
                            BlockType = BlockIndex.CursedBook,
                            BlockBaseWeight = 2000,
                            BlockBaseLuckWeight = 50,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.SearedBrick, new Block
                        {
                            BlockType = BlockIndex.SearedBrick,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 800
                        }
                    },
                    {
                        BlockIndex.Midori, new Block
                        {
                            BlockType = BlockIndex.Midori,
                            BlockBaseWeight = 15000,
                            BlockBaseLuckWeight = 15,
                            BlockBaseHealth = 800
                        }
                    }
                }
            }
        };

    /// <summary>
    /// Each price is an ItemCost in a block taken from the previous biome's table. For example,
    /// Desert costs 250 Dirt from Plain, Snow costs 300 Sandstone from Desert, and so on up to
    /// TheEnd at 800 Amber from TwilightForest, rising by 50 per step. Plain, Wasteland, Sky and
    /// HerobrineLair have no entry. checkBiomeCostValidator rejects the whole balance if any cost
    /// here is zero or negative.
    /// </summary>
    public Dictionary<Biomes, ItemCost> BiomeCost = new Dictionary<Biomes, ItemCost>
    {
        {Biomes.Desert, new ItemCost(BlockIndex.Dirt, 250, false)},
        {Biomes.Snow, new ItemCost(BlockIndex.Sandstone, 300, false)},
        {Biomes.Cave, new ItemCost(BlockIndex.Ice, 350, false)},
        {Biomes.Nether, new ItemCost(BlockIndex.Obsidian, 400, false)},
        {Biomes.Mesa, new ItemCost(BlockIndex.Netherbrick, 450, false)},
        {Biomes.Jungle, new ItemCost(BlockIndex.Redsandstone, 500, false)},
        {Biomes.Ocean, new ItemCost(BlockIndex.Junglelog, 550, false)},
        {Biomes.Moon, new ItemCost(BlockIndex.Prismarine, 600, false)},
        {Biomes.Mars, new ItemCost(BlockIndex.Diorite, 650, false)},
        {Biomes.Volcano, new ItemCost(BlockIndex.Granite, 700, false)},
        {Biomes.TwilightForest, new ItemCost(BlockIndex.Pumice, 750, false)},
        {Biomes.TheEnd, new ItemCost(BlockIndex.Amber, 800, false)}
    };

    /// <summary>
    /// 86400 seconds, one day, written as 24 * 60 * 60.
    /// </summary>
    [JsonProperty("pPcS")] public double PrestigePicksCostSeconds = 24 * 60 * 60;

    /// <summary>
    /// The biome curve and the item curve below start from the same three defaults (18, 715 and
    /// -0.12), so they stay identical until a payload sets them apart. After a swap,
    /// InitGameBalance clears ItemCostTiers and BiomeCosts data, so nothing computed from the
    /// previous numbers is kept there.
    /// </summary>
    [JsonProperty("bcNum")]
    public float BiomeCostCurveNumerator = 18;

    [JsonProperty("bcSca")]
    public float BiomeCostCurveScalar = 715;

    [JsonProperty("bcExp")]
    public float BiomeCostCurveExponent = -.12f;

    [JsonProperty("icNum")]
    public float ItemCostCurveNumerator = 18;

    [JsonProperty("icSca")]
    public float ItemCostCurveScalar = 715;

    [JsonProperty("icExp")]
    public float ItemCostCurveExponent = -.12f;


    /// <summary>
    /// The transcend scalar and cap sit apart from the per-transcend ender price,
    /// skillTreeTranscendEnderCost, which is set further down.
    /// </summary>
    [JsonProperty("stC")] public float SkillTranscendScalar = 1f;
    [JsonProperty("stCc")] public int SkillTranscendCostCap = 15;
    /// <summary>
    /// The skill point cost values are grouped by the Early, Mid and Late prefixes of their keys;
    /// only the early group has a scalar, and the two crossovers are 11 and 80. After a swap,
    /// InitGameBalance calls SkillController.Instance.RefreshSkillPointCost, so skill point costs
    /// are refreshed against the new values.
    /// </summary>
    [JsonProperty("spEs")] public double EarlyScalar = 6;
    [JsonProperty("spEe")] public double EarlyExp = 3.5;
    [JsonProperty("spEo")] public int EarlyOffset = 23;
    [JsonProperty("spMe")] public double MidExp = 5.5;
    [JsonProperty("spMo")] public int MidOffset = 4;
    [JsonProperty("spLe")] public double LateExp = 4.75;
    [JsonProperty("spLo")] public int LateOffset = 90;
    [JsonProperty("spEc")] public int EarlyGameCrossover = 11;
    [JsonProperty("spLc")] public int LateGameCrossover = 80;
    /// <summary>
    /// Serialized as one nested object under aPlat. The initializer turns on two of the five flags
    /// it sets.
    /// </summary>
    [JsonProperty("aPlat")] public Analytics.EnabledAnalyticsPlatforms AnalyticsPlatforms = new Analytics.EnabledAnalyticsPlatforms { facebookEnabled=true,amplitudeEnabled=true,unityEnabled=false,firebaseEnabled=false,kochavaEnabled=false};

    [JsonProperty("fTiSc")] public float FurnaceTimerScalar = 1f;
    /// <summary>
    /// Four weights totalling 13. Json.NET cannot grow an existing array, so a payload's fAdW
    /// replaces this array outright rather than merging by position, and its length can differ.
    /// </summary>
    [JsonProperty("fAdW")] public int[] FurnaceAdBoostWeights = { 5,5,2,1 };

    /// <summary>
    /// Built by ChestDrops' own constructor and serialized under the field name ChestDef, since it
    /// has no JsonProperty attribute.
    /// </summary>
    public ChestDrops ChestDef = new ChestDrops();
    [JsonProperty("pSyncPCh")] public int pickSyncBlocksPerChest = 100;
    /// <summary>
    /// Declared as a double, although its default is the whole number 50.
    /// </summary>
    [JsonProperty("pSinkBLft")] public double pickSinkBlocksLeft = 50;
    [JsonProperty("pSinkFrRfl")] public int pickSinkFreeRefills = 3;
    /// <summary>
    /// 43200 seconds, twelve hours, written as 12 * 60 * 60.
    /// </summary>
    [JsonProperty("pSinkRflTm")] public double pickSinkRefillTime = 12 * 60 * 60;
    [JsonProperty("cMultVal")] public int ChestMultValue = 1;

    /// <summary>
    /// Of the six premium chest prices, the three seasonal ones (pumpkin, harvest and winter) share
    /// 400. That sits between gold at 150 and diamond at 500, with super magical highest at 800.
    /// </summary>
    [JsonProperty("gLgChCost")] public int GoldPremiumChestCost = 150;
    [JsonProperty("dLgChCost")] public int DiamondPremiumChestCost = 500;
    [JsonProperty("SMLgChCost")] public int SuperMagicalPremiumChestCost = 800;
    [JsonProperty("PmpkLgChCost")] public int PumpkinPremiumChestCost = 400;
    [JsonProperty("HrvstLgChCost")] public int HarvestPremiumChestCost = 400;
    [JsonProperty("WntrLgChCost")] public int WinterPremiumChestCost = 400;

    [JsonProperty("ChMemOP")] public int ChestMemoryOrganicPickaxe = 200;
    [JsonProperty("ChMemIP")] public int ChestMemoryIAPPickaxe = 10;
    [JsonProperty("chDisCt")] public int chestDiscoveryBlockCounter = 1000;
    
    /// <summary>
    /// The iron, silver, gold and diamond defaults are 120, 18, 4 and 1, totalling 143.
    /// supmagChestWeight below has no initializer, so it is 0 unless a payload supplies chSMw.
    /// </summary>
    [JsonProperty("chIw")] public int ironChestWeight = 120;
    [JsonProperty("chSw")] public int silverChestWeight = 18;
    [JsonProperty("chGw")] public int goldChestWeight = 4;
    [JsonProperty("chDw")] public int diamondChestWeight = 1;
    [JsonProperty("chSMw")] public int supmagChestWeight;
    /// <summary>
    /// Three separate keys, one per season, each defaulting to 0.7.
    /// </summary>
    [JsonProperty("chSeaRepP")] public double spookyChestReplaceChance = 0.7;
    [JsonProperty("chSeaRepH")] public double harvestChestReplaceChance = 0.7;
    [JsonProperty("chSeaRepW")] public double winterChestReplaceChance = 0.7;

    [JsonProperty("ppkvcd")] public int papaKlausVisitCooldown = 10800; // 3 hours

    /// <summary>
    /// A ten-slot cycle whose only nonzero values are 1, 2 and 3, at positions 0, 3 and 7. Like the
    /// other arrays, a payload replaces it whole, so its length can change with the balance.
    /// </summary>
    [JsonProperty("fChRcy")]
    public int[] FreeRunicCycle = {1, 0, 0, 2, 0, 0, 0, 3, 0, 0};

    [JsonProperty("bkprodmax")]
    public int MaxBackgroundProductionSeconds = 604800; // 1 week

    [JsonProperty("owoverride")] public bool offerwallOverride = true;

    [JsonProperty("mobInt")] public float mobRollInterval = 30f;
    [JsonProperty("mobR")] public double mobRollChance = 0.25;

    [JsonProperty("chMobR")] public double chestMobChance = 0.05;

    /// <summary>
    /// The sized runic counts rise with each tier, from 25 for XSmall to 4800 for XXLarge. The free
    /// count, 60, sits between XSmall and Small.
    /// </summary>
    [JsonProperty("rC_xs")] public int RunicCount_XSmall = 25;
    [JsonProperty("rC_s")] public int RunicCount_Small = 100;
    [JsonProperty("rC_m")] public int RunicCount_Med = 330;
    [JsonProperty("rC_l")] public int RunicCount_Large = 800;
    [JsonProperty("rC_xl")] public int RunicCount_XLarge = 2150;
    [JsonProperty("rC_xxl")] public int RunicCount_XXLarge = 4800;
    [JsonProperty("rC_fg")] public int RunicCount_Free = 60;

    // Ender Prices
    [JsonProperty("eChCost")] public int enderChestCost = 3;
    [JsonProperty("aSlotCost")] public int abilitySlotEnderCost = 10;
    [JsonProperty("artSlotCost")] public int artifactSlotEnderCost = 10;
    [JsonProperty("treeTranCost")] public int skillTreeTranscendEnderCost = 1;
    [JsonProperty("ePickCost")] public int eyeEnderPickaxeEnderCost = 25;

    // Runic Prices
    [JsonProperty("sMsum")] public int mobSummonCost = 5;
    [JsonProperty("sCDr")] public int cooldownRefreshCost = 50;
    [JsonProperty("sSRe")] public int skillTreeResetCost = 30;
    [JsonProperty("aScR")] public int ArtifactSlotRunicCost = 100;


    // Artifact Skill Weights
    [JsonProperty("artDweight")] public int DefaultArtifactSkillWeight = 100;
    /// <summary>
    /// Only BlockAdder is listed, at 30. DefaultArtifactSkillWeight, set to 100 just above, is kept
    /// as a separate field. A payload adds or replaces entries by key.
    /// </summary>
    public Dictionary<SkillType, int> ArtifactSkillWeight = new Dictionary<SkillType, int>
    {
        {SkillType.BlockAdder, 30}
    };

    // Artifact Upgrade
    [JsonProperty("aUpSc")] public double ArtifactUpgradeScalar = 1.2d;
    /// <summary>
    /// The upgrade, reroll and trash groups each have a scalar, an exponent, an offset and a cap.
    /// After a swap, InitGameBalance calls ClearArtifactCostCache on the ArtifactController
    /// singleton, so cached artifact costs from the old values are dropped.
    /// </summary>
    [JsonProperty("aUpExp")] public double ArtifactUpgradeExp = 1.8d;
    [JsonProperty("aUpOff")] public int ArtifactUpgradeOffset = 1;
    [JsonProperty("aUpCap")] public int ArtifactUpgradeCap = 1000;

    // Artifact Skill Reroll
    [JsonProperty("aRollSc")] public double ArtifactRerollScalar = 1d;
    [JsonProperty("aRollExp")] public double ArtifactRerollExp = 1.4d;
    [JsonProperty("aRollOff")] public int ArtifactRerollOffset = 0;
    [JsonProperty("aRollCap")] public int ArtifactRerollCap = 150;

    // Artifact Trash
    [JsonProperty("aTraSc")] public double ArtifactTrashScalar = 1d;
    [JsonProperty("aTraExp")] public double ArtifactTrashExp = 1.2d;
    [JsonProperty("aTraOff")] public int ArtifactTrashOffset = 0;
    [JsonProperty("aTraCap")] public int ArtifactTrashCap = 100;
    
    // Subscription Economy
    [JsonProperty("subRncDrip")] public int SubscriptionRunicDrip = 20;
    [JsonProperty("subRncCap")] public int SubscriptionRunicCap = 1000;
    
    // General Skill Tuning
    [JsonProperty("autoPkTime")] public float AutoPickTime = 0.25f;

    // Ad boost, runic machine, bosses and festive eggs
    [JsonProperty("adBMax")] public int AdBoostMaxLevel = 3;
    /// <summary>
    /// 1800 seconds, thirty minutes.
    /// </summary>
    [JsonProperty("adBSec")] public int AdBoostRewardSeconds = 1800;
    /// <summary>
    /// The elite reward of 10 is double the normal reward of 5. The watch limit is also 5.
    /// </summary>
    [JsonProperty("rmLim")] public int RunicMachineWatchLimit = 5;
    [JsonProperty("rmRew")] public int RunicMachineReward = 5;
    [JsonProperty("rmRewE")] public int RunicMachineRewardElite = 10;
    /// <summary>
    /// The free picks video gives this many seconds of picks per second, and no less than the
    /// minimum (a new player earns no picks per second); five times that on the first watch of a day.
    /// </summary>
    [JsonProperty("fpAdSec")] public int FreePicksAdSeconds = 600;
    [JsonProperty("fpAdMin")] public int FreePicksAdMinimum = 500;
    /// <summary>
    /// 3600 seconds, one hour.
    /// </summary>
    [JsonProperty("bsTime")] public int BossTimerBase = 3600;
    /// <summary>
    /// By their keys, the block requirement is 100 in normal play and 10 in the tutorial.
    /// </summary>
    [JsonProperty("bsBlk")] public int BossBlockRequirement = 100;
    [JsonProperty("bsTutBlk")] public int tutBlocksRequiredForBoss = 10;
    /// <summary>
    /// All five egg chances are fractions between 0 and 1: 0.1 for a mob, 0.1 for stackable, 0.2
    /// for gold, 0.05 for double gold and 0.01 for a rare item.
    /// </summary>
    [JsonProperty("eMob")] public double eggMobChance = 0.1;
    [JsonProperty("eStk")] public double eggStackableChance = 0.1;
    [JsonProperty("eGold")] public double goldEggChance = 0.2;
    [JsonProperty("eGold2")] public double doubleGoldEggChance = 0.05;
    [JsonProperty("eRare")] public double eggRareItemChance = 0.01;
    /// <summary>
    /// The two carrot pairs are 5 and 16 for normal eggs, and 20 and 51 for gold eggs.
    /// </summary>
    [JsonProperty("eCarL")] public int eggCarrotLow = 5;
    [JsonProperty("eCarH")] public int eggCarrotHigh = 16;
    [JsonProperty("eCarGL")] public int eggCarrotGoldLow = 20;
    [JsonProperty("eCarGH")] public int eggCarrotGoldHigh = 51;

    // Mythiccese
    public Dictionary<MythicalPPSItemType, MythicalBalanceStruct> mythicItemBalance =
        new Dictionary<MythicalPPSItemType, MythicalBalanceStruct>
        {
            {
                MythicalPPSItemType.LegendaryContraptionOfTheEnd, new MythicalBalanceStruct
                {
                    BlockCostType = BlockIndex.FableOfPearls,
                    BlockCost = 25,
                    PPSPercentPrestige = 0.035
                }
            },
            {
                MythicalPPSItemType.MythicalMachineOfFrost, new MythicalBalanceStruct
                {
                    BlockCostType = BlockIndex.TearsOfFrost,
                    BlockCost = 25,
                    PPSPercentPrestige = 0.05
                }
            },
            {
                MythicalPPSItemType.DominatingDeviceOfIron, new MythicalBalanceStruct
                {
                    BlockCostType = BlockIndex.StrengthOfIron,
                    BlockCost = 25,
                    PPSPercentPrestige = 0.04
                }
            },
            {
                MythicalPPSItemType.FabledGuantletOfFire, new MythicalBalanceStruct
                {
                    BlockCostType = BlockIndex.BlowsOfFire,
                    BlockCost = 25,
                    PPSPercentPrestige = 0.05
                }
            },
            {
                MythicalPPSItemType.DaringDoodadOfDiscovery, new MythicalBalanceStruct
                {
                    BlockCostType = BlockIndex.EmeraldsOfChaos,
                    BlockCost = 25,
                    PPSPercentPrestige = 0.075
                }
            }
        };

    /// <summary>
    /// Every default comes from the field initializers, which C# runs before this body. Json.NET
    /// uses this constructor when parsing a payload, so the payload starts from the compiled
    /// defaults and overwrites only the keys it carries.
    /// </summary>
    public GameBalance()
    {
        
    }

    /// <summary>
    /// Recomputes the hash from the instance's own JSON and compares it with the stored seed. Any
    /// field changed after signing, including a single dictionary entry, changes the JSON and makes
    /// the check fail.
    /// </summary>
    public bool IsValid()
    {
        // An unsigned instance fails here without any hashing, for example the compiled defaults
        // or a payload with no seed key.
        if (gameBalanceHash == String.Empty)
        {
            return false;
        }

        // Holds the claimed hash locally, because the next steps blank the field.
        string hash = gameBalanceHash;
        string generatedHash;
        // The seed is itself a serialized field. Blanking it makes the text hashed here match the
        // text SetHashAndVersion hashed when signing.
        gameBalanceHash = String.Empty;
        generatedHash = Fentetix.Encryption.GenerateSHA256HashFromSalt(
            GenerateSalt());

        // On a match, the seed is restored so the accepted instance still carries its signature,
        // and a later IsValid on it passes again.
        if (hash == generatedHash)
        {
            gameBalanceHash = hash;
            return true;
        }

        // On a mismatch the field is left empty, so any repeat call on this instance returns false
        // at the empty check.
        return false;
    }
    

    /// <summary>
    /// Signs the instance in its current state. Only gameBalanceHash is written; the version fields
    /// keep whatever values the instance already has. It must run after the last change to any
    /// field, because a later change alters the JSON and IsValid then fails.
    /// </summary>
    public void SetHashAndVersion()
    {
        // Clearing first makes the hashed text independent of any earlier seed and matches the
        // blanked state that IsValid hashes.
        gameBalanceHash = String.Empty;
        string generatedHash;
        generatedHash = Fentetix.Encryption.GenerateSHA256HashFromSalt(
            GenerateSalt());
        gameBalanceHash = generatedHash;
    }

    /// <summary>
    /// Both signing and checking call this method, so both build the hashed input the same way. The
    /// input is this instance serialized with Json.NET's default settings, a fixed suffix appended,
    /// then the UTF-8 bytes Base64-encoded. Static fields such as gameBalance and the Current
    /// version pair are not part of the JSON, so only instance data affects the hash.
    /// </summary>
    private string GenerateSalt()
    {
        // Because the suffix is appended to the JSON, the hash differs from a hash of the JSON
        // alone.
        string jsonBase = JsonConvert.SerializeObject(this) + "GAME_BALANCE_SALT_PLACEHOLDER";
        return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(jsonBase));
    }

    /// <summary>
    /// Both checks must pass. Because &amp;&amp; short-circuits, biome costs are scanned only when
    /// every pickaxe passes.
    /// </summary>
    public bool IsGameBalanceValidator()
    {
        return checkPickaxeDefValidator() && checkBiomeCostValidator();
    }

    /// <summary>
    /// Returns false at the first pickaxe with a negative baseDamage or blockCost, or a critChance
    /// below 0 or above 100; the defaults, from 0.01 to 0.13, pass. Zero passes every test, and an
    /// empty PickaxeDef returns true because the loop never runs.
    /// </summary>
    private bool checkPickaxeDefValidator()
    {
        foreach (KeyValuePair<Pickaxe, PickaxeController.PickaxeBlueprint> pickInfo in PickaxeDef)
        {
            if (pickInfo.Value.baseDamage < 0 || pickInfo.Value.blockCost < 0 || pickInfo.Value.critChance < 0 ||
                pickInfo.Value.critChance > 100)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Every cost must be strictly positive, so zero fails here even though zero passes the pickaxe
    /// check. An empty BiomeCost returns true.
    /// </summary>
    private bool checkBiomeCostValidator()
    {
        foreach (KeyValuePair<Biomes, ItemCost> biomeCost in BiomeCost)
        {
            if (biomeCost.Value.cost <= 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Asks the RetrieveGameBalance cloud script for a balance. Any reply is handled later in
    /// OnCloudBalanceCheckResult, not by this method.
    /// </summary>
    public static void CheckCloudBalance(bool retryCall = false)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            // After one auth attempt, a client that is still logged out gives up without sending a
            // request, so one call makes at most one auth retry and cannot loop.
            if (retryCall)
                return;
            // The callback re-enters this method with retryCall true; if the auth helper never
            // invokes it, no request is sent.
            PFAuthController.AuthRetryWithCallback(() => { CheckCloudBalance(true); });
            return;
        }

        // The versions are read from the active instance, not the Current statics. Once a cloud
        // balance has been accepted, later requests report the versions that balance carried.
        ExecuteCloudScriptRequest cloudRequest = new ExecuteCloudScriptRequest
        {
            FunctionName = "RetrieveGameBalance",
            FunctionParameter = new
                {
                    GBVer = gameBalance.GameBalanceVersionString,
                    GBMinorVer = gameBalance.GameBalanceMinorVersionNumber
                }
        };

        // If the call itself fails, the error only goes to analytics and the active balance stays
        // unchanged.
        PlayFabClientAPI.ExecuteCloudScript(cloudRequest,
            OnCloudBalanceCheckResult,
            e =>
            {
                Analytics.LogPFError("RetrieveGameBalance", e);
            });
    }

    /// <summary>
    /// Sorts the reply before any parsing. A script error is logged, a null FunctionResult ends the
    /// check quietly, and anything else is handed to ThreadController for parsing.
    /// </summary>
    private static void OnCloudBalanceCheckResult(ExecuteCloudScriptResult result)
    {
        if (result.Error != null)
        {
            Analytics.LogError("OnCloudBalanceCheckResult-Error:" + result.Error.Message);
            return;
        }

        // A null result is treated as no update rather than as an error, so nothing is logged.
        if (result.FunctionResult == null) return;
        ThreadController.QueueThread(() => { deserializeCloudGameBalance(result); });
    }

    /// <summary>
    /// Parses the text of FunctionResult.ToString() as a new GameBalance. A null parse is turned
    /// into an exception, so both a null result and malformed JSON end in the same logged path.
    /// Either outcome is posted to the main-thread dispatcher, so InitCloudGameBalance and the
    /// error log both run there.
    /// </summary>
    private static void deserializeCloudGameBalance(ExecuteCloudScriptResult result)
    {
        try
        {
            GameBalance gbInstance =
                JsonConvert.DeserializeObject<GameBalance>(result.FunctionResult.ToString());
            if (gbInstance != null)
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() => { InitCloudGameBalance(gbInstance); });
            }
            else
            {
                throw new Exception("GB was null");
            }
        }
        catch (Exception e)
        {
            // The log call also goes through the dispatcher, so on this path Analytics is only
            // called from the main thread.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                Analytics.LogError("OnCloudBalanceCheckResult:" + e.Message);
            });
        }

    }

    /// <summary>
    /// An accepted cloud balance is written to gb.json for CheckLocalBalance to load. A rejected
    /// one, because of a bad seed or a different major version, is dropped without saving or
    /// logging.
    /// </summary>
    private static void InitCloudGameBalance(GameBalance gbInstance)
    {
        if (InitGameBalance(gbInstance))
        {
            SaveGameBalanceData(gbInstance);
        }
    }

    /// <summary>
    /// Reads the saved gb.json only if it exists; a missing file is not an error, and the current
    /// balance stays active. Reading and parsing happen in deserializeLocalGameBalance through
    /// ThreadController. This path applies the balance but never saves it again.
    /// </summary>
    public static void CheckLocalBalance()
    {
        // SaveGameBalanceData writes the same path, so the file name has to stay the same in both
        // places.
        string saveStatePath = Path.Combine(GameData.StoragePath, "gb.json");
        try
        {
            if (File.Exists(saveStatePath))
            {
                // The path is captured for the queued parse. If the file disappears between this
                // check and the read, the read throws inside deserializeLocalGameBalance and is
                // logged there.
                ThreadController.QueueThread(() => { deserializeLocalGameBalance(saveStatePath); });
            }
        }
        catch (Exception e)
        {
            // Only an exception from the existence check or the queueing lands here. Read and
            // parse failures are caught in deserializeLocalGameBalance.
            Analytics.LogError("CheckLocalBalanceFileIO:" + e.Message);
        }
    }

    /// <summary>
    /// Follows the same pattern as the cloud parse, but posts InitGameBalance directly and ignores
    /// its bool result. An invalid file or one from an older version simply leaves the current
    /// balance in place.
    /// </summary>
    private static void deserializeLocalGameBalance(string filePath)
    {
        try
        {
            GameBalance gbInstance =
                JsonConvert.DeserializeObject<GameBalance>(File.ReadAllText(filePath));
            if (gbInstance != null)
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() => { InitGameBalance(gbInstance); });
            }
            else
            {
                throw new Exception("GB was null");
            }
        }
        catch (Exception e)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                Analytics.LogError("CheckLocalBalanceThread:" + e.Message);
            });
        }
    }

    /// <summary>
    /// Accepts an instance only when IsValid passes and its major version string equals the
    /// build's; the minor number is not compared. It then replaces the shared instance and
    /// refreshes, in order: biome block data, day-night block state, pickaxe and damage stats, GUI
    /// scroll views, PPS, skill point cost and prestige cost. It then clears item and biome cost
    /// data, updates currency subscribers, clears the artifact cost cache and finally runs the
    /// logger init. The return value tells the cloud path whether to save.
    /// </summary>
    private static bool InitGameBalance(GameBalance gameBalanceInstance)
    {
        if (gameBalanceInstance.IsValid() &&
            gameBalanceInstance.GameBalanceVersionString == CurrentGameBalanceVersionString)
        {
            // The swap comes before the refresh calls, so any of them that read
            // GameBalance.gameBalance see the new values.
            gameBalance = gameBalanceInstance;
            BiomeController.CurrentBiome.InitBlockData();
            BiomeController.Instance.UpdateBlocksBasedOnDayNightCycle();
            PickaxeController.UpdatePickaxeStats();
            Damage.UpdateCurrentStats();
            ResourceManager.mainGUI.signalResetScrollViews();
            GameData.updatePPS();
            SkillController.Instance.RefreshSkillPointCost();
            PrestigeController.UpdatePrestigeCost();
            // Both are cleared here rather than recomputed, so nothing computed from the previous
            // balance survives the swap.
            ItemCostTiers.ClearData();
            BiomeCosts.ClearData();
            IAPController.UpdateCurrencySubscribers();
            M8.SingletonBehaviour<ArtifactController>.instance.ClearArtifactCostCache();
            KochavaLogger.Init();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Re-signs before writing so the file passes IsValid when CheckLocalBalance reads it back. If
    /// nothing has changed the instance since it passed IsValid, the new hash equals the seed it
    /// arrived with, because the same fields produce the same text.
    /// </summary>
    private static void SaveGameBalanceData(GameBalance gbInstance)
    {
        string saveStatePath = Path.Combine(GameData.StoragePath, "gb.json");
        // Signing runs here, before the write is queued, so the queued serialization always sees
        // the new seed.
        gbInstance.SetHashAndVersion();
        ThreadController.QueueThread(() => { serializeGameBalance(gbInstance, saveStatePath); });
    }

    /// <summary>
    /// Overwrites gb.json with the signed instance. An IO error is posted to the main thread for
    /// logging, and the active balance is unaffected.
    /// </summary>
    private static void serializeGameBalance(GameBalance gbInstance, string saveStatePath)
    {
        try
        {
            File.WriteAllText(saveStatePath, JsonConvert.SerializeObject(gbInstance));
        }
        catch (Exception e)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => { Analytics.LogError("SaveGameBalanceData:" + e.Message); }
            );
        }
    }
}
