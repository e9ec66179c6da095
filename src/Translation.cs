/*
 * Maps values of many game enums to display strings for UI text. Each category has its own
 * dictionary keyed by the enum's integer value, and the private constructor registers each one in
 * enumTypeLookupDict under its enum type. GetLocString reaches them through the lazily built
 * Instance: it picks a dictionary by the argument's runtime enum type, then a title by the value's
 * integer. It returns an empty string when either lookup misses. HopperNames and BlockDoublerNames
 * are not part of that path and are read by index directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to store, translation for all text in the game. This class is a singleton, so it can be accessed through 
/// Translation.Instance
/// </summary>
public class Translation
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first read of Instance, which builds
    /// every dictionary and the lookup table together.
    /// </summary>
    private static Translation instance;

    /// <summary>
    /// Keys are the integer values of the enum members, so two members sharing a number would make
    /// this initializer throw and Instance fail. Only three of the eight CommonText members are
    /// listed here; for Buy (2), FAQ (3), Social, Statistics and Settings, GetLocString returns
    /// string.Empty.
    /// </summary>
    private Dictionary<int, string> CommonTextTitle = new Dictionary<int, string>()
    {
        {(int)CommonText.Pickaxe, "Pickaxe" },
        {(int)CommonText.Abilities, "Abilities" },
        {(int)CommonText.About, "About" },
    };

    /// <summary>
    /// Registered under typeof(IAP), so GetLocString(IAP.RunicMed) returns "Bag of Runic".
    /// </summary>
    private Dictionary<int, string> IAPTitles = new Dictionary<int, string>()
    {
        {(int)IAP.RunicSmall, "Pile of Runic" },
        {(int)IAP.RunicMed, "Bag of Runic"},
        {(int)IAP.RunicLarge, "Buckets of Runic"},
        {(int)IAP.RunicXLarge, "Minecart of Runic"},
        {(int)IAP.RunicXXLarge, "Boat of Runic"}
    };

    /// <summary>
    /// Not registered in enumTypeLookupDict, so callers index it directly instead of going through
    /// GetLocString. Its ten entries cover indices 0 to 9, with "Wooden" at 1 and "Jade" at 9. Any
    /// index outside 0–9 throws IndexOutOfRangeException.
    /// </summary>
    public string[] HopperNames =
    {
        "",
        "Wooden",
        "Stone",
        "Iron",
        "Gold",
        "Diamond",
        "Emerald",
        "Ruby",
        "Topaz",
        "Jade"
    };

    /// <summary>
    /// Also indexed directly: five entries, so only indices 0 ("Singler") through 4 ("Quintupler")
    /// are valid, and index 2 gives "Tripler".
    /// </summary>
    public string[] BlockDoublerNames =
    {
        "Singler",
        "Doubler",
        "Tripler",
        "Quadrupler",
        "Quintupler"
    };

    private Dictionary<int, string> StorePowerUpsTitles = new Dictionary<int, string>()
    {
        {(int)Struts.StorePowerups.CooldownRefresh, "Cooldown Refresh" },
        {(int)Struts.StorePowerups.InstantMob, "Instant Mob"},
    };

    private Dictionary<int, string> SeasonalItemTitles = new Dictionary<int, string>()
    {
        {(int)SeasonalItem.CookedTurkey, "Cooked Turkey" },
        {(int)SeasonalItem.Ornament, "Ornament"},
        {(int)SeasonalItem.Pumpkin, "Pumpkin"},
        {(int)SeasonalItem.RabbitsFoot, "Rabbit's Foot"},
        {(int)SeasonalItem.Reindeer, "Reindeer"},
        {(int)SeasonalItem.Snowflake, "Snowflake"},
        {(int)SeasonalItem.Turkey, "Turkey"},
    };

    private Dictionary<int, string> SpecialItemTitles = new Dictionary<int, string>()
    {
        {(int)SpecialItem.Fuel, "Fuel" },
        {(int)SpecialItem.Lighter, "Lighter"},
        {(int)SpecialItem.BlockDoubler, "Block Doubler"},
        {(int)SpecialItem.Hopper, "Hopper"}
    };

    /// <summary>
    /// Text is chosen by enum value, not by member name, so the two can differ: BiomeItem.EggTimer
    /// shows "Clock" and BiomeItem.DinoEgg shows "Unhatched Dino Egg".
    /// </summary>
    private Dictionary<int, string> BiomeItemTitles = new Dictionary<int, string>()
    {
        {(int)BiomeItem.AlienEgg, "Alien Egg" },
        {(int)BiomeItem.AncientMap, "Ancient Map"},
        {(int)BiomeItem.AsteroidKey, "Asteroid Key"},
        {(int)BiomeItem.Binoculars, "Binoculars"},
        {(int)BiomeItem.BlazeRod, "Blaze Rod"},
        {(int)BiomeItem.CactusShield, "Cactus Shield"},
        {(int)BiomeItem.CarrotOnAStick, "Carrot on a Stick"},
        {(int)BiomeItem.ClayPot, "Clay Pot"},
        {(int)BiomeItem.Coffee, "Coffee"},
        {(int)BiomeItem.DandelionFlower, "Dandelion Flower"},
        {(int)BiomeItem.DinoEgg, "Unhatched Dino Egg"},
        {(int)BiomeItem.Divinghelmet, "Diving Helmet"},
        {(int)BiomeItem.EggTimer, "Clock"},
        {(int)BiomeItem.GoldenRecord, "Golden Record"},
        {(int)BiomeItem.HardenedClayBowl, "Hardened Clay Bowl"},
        {(int)BiomeItem.Harpoon, "Harpoon"},
        {(int)BiomeItem.HeadScarf, "Head Scarf"},
        {(int)BiomeItem.IceSculpture, "Ice Sculpture"},
        {(int)BiomeItem.IronBucket, "Iron Bucket"},
        {(int)BiomeItem.JungleSpear, "Jungle Spear"},
        {(int)BiomeItem.Lantern, "Lantern"},
        {(int)BiomeItem.Lead, "Lead"},
        {(int)BiomeItem.MagicConch, "Magic Conch"},
        {(int)BiomeItem.MiningLamp, "Mining Lamp"},
        {(int)BiomeItem.NetherStar, "Nether Star"},
        {(int)BiomeItem.NetherWart, "Nether Wart"},
        {(int)BiomeItem.NetheriteBow, "Cursed Amulet"},
        {(int)BiomeItem.OrchidFlower, "Orchid Flower"},
        {(int)BiomeItem.Paper, "Paper"},
        {(int)BiomeItem.PumpkinSpice, "Pumpkin Spice"},
        {(int)BiomeItem.Seashell, "Seashell"},
        {(int)BiomeItem.SharpeningStone, "Sharpening Stone"},
        {(int)BiomeItem.SiftingPan, "Sifting Pan"},
        {(int)BiomeItem.SnowBall, "Snowball"},
        {(int)BiomeItem.SnowCone, "Snow Cone"},
        {(int)BiomeItem.SpaceHelmet, "Space Helmet"},
        {(int)BiomeItem.Starfish, "Starfish"},
        {(int)BiomeItem.TinFoilHat, "Tin Foil Hat"},
        {(int)BiomeItem.TopazIdol, "Topaz Idol"},
        {(int)BiomeItem.WaterCanteen, "Water Canteen"},
        {(int)BiomeItem.WinterGloves, "Winter Gloves"},
    };

    private Dictionary<int, string> PPSCompanionTitles = new Dictionary<int, string>()
    {
        {(int)Struts.PPSCompanion.Chicken, "Chicken" },
        {(int)Struts.PPSCompanion.Cow, "Cow"},
        {(int)Struts.PPSCompanion.Pig, "Pig"},
        {(int)Struts.PPSCompanion.Sheep, "Sheep"},
        {(int)Struts.PPSCompanion.Wolf, "Wolf"},
        {(int)Struts.PPSCompanion.Doge, "Doge"},
        {(int)Struts.PPSCompanion.Horse, "Horse"},
        {(int)Struts.PPSCompanion.Squid, "Squid"},
        {(int)Struts.PPSCompanion.Villager, "Villager"},
        {(int)Struts.PPSCompanion.Panda, "Panda"},
    };

    private Dictionary<int, string> ChestTreasureTitles = new Dictionary<int, string>()
    {
        {(int)Struts.ChestTreasure.Apple, "Apple" },
        {(int)Struts.ChestTreasure.Book, "Book"},
        {(int)Struts.ChestTreasure.Cake, "Cake"},
        {(int)Struts.ChestTreasure.Compass, "Compass"},
        {(int)Struts.ChestTreasure.CookedBeef, "Cooked Beef"},
        {(int)Struts.ChestTreasure.Cookie, "Cookie"},
        {(int)Struts.ChestTreasure.GoldenApple, "Golden Apple"},
        {(int)Struts.ChestTreasure.RawBeef, "Raw Beef"},
        {(int)Struts.ChestTreasure.TNT, "TNT"},
    };

    private Dictionary<int, string> SeasonalTreasureTitles = new Dictionary<int, string>()
    {
        {(int)SeasonalTreasure.BunnyEars, "Bunny Ears" },
        {(int)SeasonalTreasure.CandyCorn, "Candy Corn"},
        {(int)SeasonalTreasure.CarrotCake, "Carrot Cake"},
        {(int)SeasonalTreasure.LuckyAmulet, "Lucky Amulet"},
        {(int)SeasonalTreasure.MagicCrumbs, "Magic Crumbs"},
        {(int)SeasonalTreasure.PumpkinPie, "Pumpkin Pie"},
        {(int)SeasonalTreasure.SantaHat, "Santa's Hat"},
        {(int)SeasonalTreasure.SnowGolem, "Snow Golem"},
    };

    /// <summary>
    /// Here the name Pickaxe resolves to the outer Pickaxe enum, because CommonText.Pickaxe is a
    /// member of the nested CommonText enum, not of Translation. BlackAndWhite is shortened to "B
    /// &amp; W".
    /// </summary>
    private Dictionary<int, string> PickaxeTitles = new Dictionary<int, string>()
    {
        {(int)Pickaxe.Alien, "Alien" },
        {(int)Pickaxe.Asteroid, "Asteroid"},
        {(int)Pickaxe.Bedrock, "Bedrock"},
        {(int)Pickaxe.BlackAndWhite, "B & W"},
        {(int)Pickaxe.Bone, "Bone"},
        {(int)Pickaxe.Bunny, "Bunny"},
        {(int)Pickaxe.Cactus, "Cactus"},
        {(int)Pickaxe.Candy, "Candy"},
        {(int)Pickaxe.Chest, "Chest"},
        {(int)Pickaxe.Clay, "Clay"},
        {(int)Pickaxe.CookieStaff, "Cookie"},
        {(int)Pickaxe.CopperShard, "Arctic Copper"},
        {(int)Pickaxe.Coral, "Coral"},
        {(int)Pickaxe.Creep, "Creep"},
        {(int)Pickaxe.Diamond, "Diamond"},
        {(int)Pickaxe.Emerald, "Emerald"},
        {(int)Pickaxe.Fire, "Fire"},
        {(int)Pickaxe.Firework, "Firework"},
        {(int)Pickaxe.Flower, "Flower"},
        {(int)Pickaxe.Glass, "Glass"},
        {(int)Pickaxe.Glowstone, "Glowstone"},
        {(int)Pickaxe.Gold, "Gold"},
        {(int)Pickaxe.Heart, "Heart"},
        {(int)Pickaxe.Ice, "Ice"},
        {(int)Pickaxe.Iron, "Iron"},
        {(int)Pickaxe.Jade, "Jade"},
        {(int)Pickaxe.Lapis, "Lapis"},
        {(int)Pickaxe.Laser, "Laser"},
        {(int)Pickaxe.Lightning, "Lightning"},
        {(int)Pickaxe.Moon, "Moon"},
        {(int)Pickaxe.MythicHammer, "Mythic Hammer"},
        {(int)Pickaxe.Obsidian, "Obsidian"},
        {(int)Pickaxe.PaintBrush, "Magic Paintbrush"},
        {(int)Pickaxe.Pearl, "Pearl"},
        {(int)Pickaxe.Potofgold, "Pot of Gold"},
        {(int)Pickaxe.Pumpkin, "Pumpkin"},
        {(int)Pickaxe.Rainbow, "Rainbow"},
        {(int)Pickaxe.RedSandstone, "Red Sandstone"},
        {(int)Pickaxe.Retro, "Retro"},
        {(int)Pickaxe.Ruby, "Ruby"},
        {(int)Pickaxe.Sandstone, "Sandstone"},
        {(int)Pickaxe.Stone, "Stone"},
        {(int)Pickaxe.Topaz, "Topaz"},
        {(int)Pickaxe.Torch, "Torch"},
        {(int)Pickaxe.Trident, "Trident"},
        {(int)Pickaxe.Yogg, "Yogg's Tentacle"},
        {(int)Pickaxe.Wood, "Wood"},
    };

    /// <summary>
    /// Biomes.Snow is shown as "Tundra", which matches the "Tundra Biome" gear-group title below.
    /// </summary>
    private Dictionary<int, string> BiomeTitles = new Dictionary<int, string>()
    {
        {(int)Biomes.Cave, "Cave" },
        {(int)Biomes.Desert, "Desert"},
        {(int)Biomes.Jungle, "Jungle"},
        {(int)Biomes.Mesa, "Mesa"},
        {(int)Biomes.Moon, "Moon"},
        {(int)Biomes.Nether, "Nether"},
        {(int)Biomes.Ocean, "Ocean"},
        {(int)Biomes.Plain, "Plain"},
        {(int)Biomes.Snow, "Tundra"},
    };

    /// <summary>
    /// SpecialEvent.None has its own entry, so it yields "None" rather than an empty string.
    /// Halloween and Easter show "Spooky" and "Egg Hunt".
    /// </summary>
    private Dictionary<int, string> SeasonTitles = new Dictionary<int, string>()
    {
        {(int)SpecialEvent.None, "None" },
        {(int)SpecialEvent.Harvest, "Harvest"},
        {(int)SpecialEvent.Winter, "Winter"},
        {(int)SpecialEvent.Halloween, "Spooky"},
        {(int)SpecialEvent.NewYear, "New Years"},
        {(int)SpecialEvent.Lucky, "Lucky"},
        {(int)SpecialEvent.Easter, "Egg Hunt"},
    };

    /// <summary>
    /// Keyed by a enum nested in GearInventoryScrollView and registered under that nested type,
    /// which is what GetType returns for one of its values.
    /// </summary>
    private Dictionary<int, string> GearGroupTitles = new Dictionary<int, string>()
    {
        {(int)GearInventoryScrollView.GearGroup.Armor, "Armor" },
        {(int)GearInventoryScrollView.GearGroup.Weapons, "Weapons"},
        {(int)GearInventoryScrollView.GearGroup.BiomePlain, "Plain Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeDesert, "Desert Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeTundra, "Tundra Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeCave, "Cave Biome" },
        {(int)GearInventoryScrollView.GearGroup.BiomeNether, "Nether Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeMesa, "Mesa Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeJungle, "Jungle Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeOcean, "Ocean Biome"},
        {(int)GearInventoryScrollView.GearGroup.BiomeMoon, "Moon Biome"},
        {(int)GearInventoryScrollView.GearGroup.Treasures, "Chest Treasures"},
        {(int)GearInventoryScrollView.GearGroup.SeasonEggHunt, "Egg Hunt Event"},
        {(int)GearInventoryScrollView.GearGroup.SeasonLucky, "Lucky Event"},
        {(int)GearInventoryScrollView.GearGroup.SeasonHalloween, "Spooky Event"},
        {(int)GearInventoryScrollView.GearGroup.SeasonHarvest, "Harvest Season"},
        {(int)GearInventoryScrollView.GearGroup.SeasonWinter, "Winter Season"},
        {(int)GearInventoryScrollView.GearGroup.Companions, "Companions"},
    };

    /// <summary>
    /// Dictionary mapping all Enum Dropdown item values to their string representation. The key is any of the enums
    /// that are interacted with in an InfoDropDownHandler, the values are strings. 
    /// </summary>
    public Dictionary<System.Type, object> enumTypeLookupDict;

    /// <summary>
    /// Each enum type is added exactly once, because Dictionary.Add throws on a duplicate key and
    /// that would make Instance fail. CommonTextTitle is registered as well, so GetLocString returns
    /// a title for every CommonText value that has an entry.
    /// </summary>
    private Translation()
    {
        // Every value added here must be a Dictionary<int, string>. GetLocString casts with as, so
        // any other object would become null, and the ContainsKey call on it would throw
        // NullReferenceException.
        enumTypeLookupDict = new Dictionary<System.Type, object>();
        enumTypeLookupDict.Add(typeof(IAP), IAPTitles);
        enumTypeLookupDict.Add(typeof(Struts.StorePowerups), StorePowerUpsTitles);
        enumTypeLookupDict.Add(typeof(SeasonalItem), SeasonalItemTitles);
        enumTypeLookupDict.Add(typeof(SpecialItem), SpecialItemTitles);
        enumTypeLookupDict.Add(typeof(BiomeItem), BiomeItemTitles);
        enumTypeLookupDict.Add(typeof(Struts.PPSCompanion), PPSCompanionTitles);
        enumTypeLookupDict.Add(typeof(Struts.ChestTreasure), ChestTreasureTitles);
        enumTypeLookupDict.Add(typeof(SeasonalTreasure), SeasonalTreasureTitles);
        enumTypeLookupDict.Add(typeof(Pickaxe), PickaxeTitles);
        enumTypeLookupDict.Add(typeof(Biomes), BiomeTitles);
        enumTypeLookupDict.Add(typeof(SpecialEvent), SeasonTitles);
        enumTypeLookupDict.Add(typeof(GearInventoryScrollView.GearGroup), GearGroupTitles);
        enumTypeLookupDict.Add(typeof(CommonText), CommonTextTitle);
    }

    /// <summary>
    /// Creates the single instance on first access and returns that same object afterwards.
    /// GetLocString reads it on every call.
    /// </summary>
    public static Translation Instance
    {
        get
        {
            if (instance == null)
            {
                // The constructor runs only here, so all the field initializers and registrations
                // happen on this first access.
                instance = new Translation();
            }
            return instance;
        }
    }

    /// <summary>
    /// Static method used to get the string representation of any enum being used in an Dropdown List, Text, or UI component of any type.
    /// 
    /// Ex.) Get the title text for the pickaxe, Pickaxe.Wood, to display on a text component.
    /// Translation.GetLocString(Pickaxe.Wood)
    /// </summary>
    /// <param name="enumItem">Any enum object </param>
    public static string GetLocString(System.Enum enumItem)
    {
        // Starts empty so that both miss cases below fall through to returning it.
        string locString = string.Empty;
        // Convert.ChangeType goes through the enum's IConvertible conversion to get its underlying
        // number, so one method serves every enum type; for example, CommonText.Pickaxe gives 4.
        int enumID = (int)System.Convert.ChangeType(enumItem, typeof(int));
        // The dictionary is chosen by runtime type, so Biomes.Snow selects BiomeTitles. An enum
        // type that was never registered skips straight to the empty result.
        if (Instance.enumTypeLookupDict.ContainsKey(enumItem.GetType()))
        {
            Dictionary<int, string> dict = Instance.enumTypeLookupDict[enumItem.GetType()] as Dictionary<int, string>;
            // Trace: GetLocString(Biomes.Snow) finds the key (int)Biomes.Snow and returns
            // "Tundra". GetLocString(CommonText.Buy) has enumID 2, which CommonTextTitle lacks, so
            // string.Empty comes back.
            if (dict.ContainsKey(enumID))
            {
                locString = dict[enumID];
            }
        }

        return locString;
    }

    /// <summary>
    /// Enums used to label the various common text
    /// </summary>
    public enum CommonText
    {
        /// <summary>
        /// No explicit values are given, so members are numbered from 0 in declared order:
        /// Abilities 0, About 1, Pickaxe 4, Settings 7. Reordering them changes the keys
        /// CommonTextTitle is built with, but the table and the enum stay in step because the table
        /// is built from these members.
        /// </summary>
        Abilities,
        About,
        Buy,
        FAQ,
        Pickaxe,
        Social,
        Statistics,
        Settings,
    }
}
