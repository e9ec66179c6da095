using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to store, translation for all text in the game. This class is a singleton, so it can be accessed through 
/// Translation.Instance
/// </summary>
public class Translation
{
    private static Translation instance;

    /// <summary>
    /// Titles for the CommonText enum declared at the bottom of this class. Only three of its eight
    /// members have an entry here.
    /// </summary>
    private Dictionary<int, string> CommonTextTitle = new Dictionary<int, string>()
    {
        {(int)CommonText.Pickaxe, "Pickaxe" },
        {(int)CommonText.Abilities, "Abilities" },
        {(int)CommonText.About, "About" },
    };

    /// <summary>
    /// Keys are the int casts of the enum members. Two members that share a numeric value would
    /// throw during construction, because collection initializers call Add.
    /// </summary>
    private Dictionary<int, string> IAPTitles = new Dictionary<int, string>()
    {
        {(int)Struts.IAP.BloodofRunic, "Pile of Runic" },
        {(int)Struts.IAP.BagofRunic, "Bag of Runic"},
        {(int)Struts.IAP.StashofRunic, "Buckets of Runic"},
        {(int)Struts.IAP.VillagerBestFriend, "Minecart of Runic"},
        {(int)Struts.IAP.AD, "Boat of Runic"}
    };

    /// <summary>
    /// Indexed directly by hopper level, with level 0 mapping to the empty string. Any index
    /// outside 0..9 throws IndexOutOfRangeException, so the array length sets the highest level
    /// that can be named.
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
    /// Also read by index, so index 0 is "Singler" and index 4 is "Quintupler". Five entries means
    /// valid indexes run from 0 to 4.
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
        {(int)Struts.StorePowerups.cooldown_Refresh, "Cooldown Refresh" },
        {(int)Struts.StorePowerups.instant_Mob, "Instant Mob"},
    };

    private Dictionary<int, string> SeasonalItemTitles = new Dictionary<int, string>()
    {
        {(int)Struts.SeasonalItem.CookedTurkeyLeg, "Cooked Turkey" },
        {(int)Struts.SeasonalItem.Cornucopia, "Cornucopia"},
        {(int)Struts.SeasonalItem.Ornament, "Ornament"},
        {(int)Struts.SeasonalItem.Pumpkin, "Pumpkin"},
        {(int)Struts.SeasonalItem.RabbitsFoot, "Rabbit's Foot"},
        {(int)Struts.SeasonalItem.Reindeer, "Reindeer"},
        {(int)Struts.SeasonalItem.Snowflake, "Snowflake"},
        {(int)Struts.SeasonalItem.Turkey, "Turkey"},
    };

    private Dictionary<int, string> SpecialItemTitles = new Dictionary<int, string>()
    {
        {(int)Struts.SpecialItem.Fuel, "Fuel" },
        {(int)Struts.SpecialItem.Lighter, "Lighter"},
        {(int)Struts.SpecialItem.BlockDoubler, "Block Doubler"},
        {(int)Struts.SpecialItem.Hopper, "Hopper"}
    };

    /// <summary>
    /// Several titles differ from their member names: EggTimer shows as "Clock" and NetheriteBow
    /// shows as "Cursed Amulet".
    /// </summary>
    private Dictionary<int, string> BiomeItemTitles = new Dictionary<int, string>()
    {
        {(int)Struts.BiomeItem.AlienEgg, "Alien Egg" },
        {(int)Struts.BiomeItem.AncientMap, "Ancient Map"},
        {(int)Struts.BiomeItem.AsteroidKey, "Asteroid Key"},
        {(int)Struts.BiomeItem.Binoculars, "Binoculars"},
        {(int)Struts.BiomeItem.BlazeRod, "Blaze Rod"},
        {(int)Struts.BiomeItem.CactusShield, "Cactus Shield"},
        {(int)Struts.BiomeItem.CarrotOnAStick, "Carrot on a Stick"},
        {(int)Struts.BiomeItem.ClayPot, "Clay Pot"},
        {(int)Struts.BiomeItem.Coffee, "Coffee"},
        {(int)Struts.BiomeItem.DandelionFlower, "Dandelion Flower"},
        {(int)Struts.BiomeItem.DinoEgg, "Unhatched Dino Egg"},
        {(int)Struts.BiomeItem.Divinghelmet, "Diving Helmet"},
        {(int)Struts.BiomeItem.EggTimer, "Clock"},
        {(int)Struts.BiomeItem.GoldenRecord, "Golden Record"},
        {(int)Struts.BiomeItem.HardenedClayBowl, "Hardened Clay Bowl"},
        {(int)Struts.BiomeItem.Harpoon, "Harpoon"},
        {(int)Struts.BiomeItem.HeadScarf, "Head Scarf"},
        {(int)Struts.BiomeItem.IceSculpture, "Ice Sculpture"},
        {(int)Struts.BiomeItem.IronBucket, "Iron Bucket"},
        {(int)Struts.BiomeItem.JungleSpear, "Jungle Spear"},
        {(int)Struts.BiomeItem.Lantern, "Lantern"},
        {(int)Struts.BiomeItem.Lead, "Lead"},
        {(int)Struts.BiomeItem.MagicConch, "Magic Conch"},
        {(int)Struts.BiomeItem.MiningLamp, "Mining Lamp"},
        {(int)Struts.BiomeItem.NetherStar, "Nether Star"},
        {(int)Struts.BiomeItem.NetherWart, "Nether Wart"},
        {(int)Struts.BiomeItem.NetheriteBow, "Cursed Amulet"},
        {(int)Struts.BiomeItem.OrchidFlower, "Orchid Flower"},
        {(int)Struts.BiomeItem.Paper, "Paper"},
        {(int)Struts.BiomeItem.PumpkinSpice, "Pumpkin Spice"},
        {(int)Struts.BiomeItem.Seashell, "Seashell"},
        {(int)Struts.BiomeItem.SharpeningStone, "Sharpening Stone"},
        {(int)Struts.BiomeItem.SiftingPan, "Sifting Pan"},
        {(int)Struts.BiomeItem.SnowBall, "Snowball"},
        {(int)Struts.BiomeItem.SnowCone, "Snow Cone"},
        {(int)Struts.BiomeItem.SpaceHelmet, "Space Helmet"},
        {(int)Struts.BiomeItem.Starfish, "Starfish"},
        {(int)Struts.BiomeItem.TinFoilHat, "Tin Foil Hat"},
        {(int)Struts.BiomeItem.TopazIdol, "Topaz Idol"},
        {(int)Struts.BiomeItem.WaterCanteen, "Water Canteen"},
        {(int)Struts.BiomeItem.WinterGloves, "Winter Gloves"},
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
        {(int)Struts.SeasonalTreasure.BUNNY_EARS, "Bunny Ears" },
        {(int)Struts.SeasonalTreasure.CANDY_CORN, "Candy Corn"},
        {(int)Struts.SeasonalTreasure.CARROT_CAKE, "Carrot Cake"},
        {(int)Struts.SeasonalTreasure.CHRIST_LAURIER_AMULET, "Lucky Amulet"},
        {(int)Struts.SeasonalTreasure.MAGIC_CRUMBS, "Magic Crumbs"},
        {(int)Struts.SeasonalTreasure.PUMPKIN_PIE, "Pumpkin Pie"},
        {(int)Struts.SeasonalTreasure.SANTAS_HAT, "Santa's Hat"},
        {(int)Struts.SeasonalTreasure.SNOW_GOLEM, "Snow Golem"},
    };

    /// <summary>
    /// The displayed name does not always match the member name. For example, Copper shows as
    /// "Arctic Copper" and BlackTopaz shows as "B &amp; W", so search by enum member rather than by
    /// visible text.
    /// </summary>
    private Dictionary<int, string> PickaxeTitles = new Dictionary<int, string>()
    {
        {(int)Pickaxe.Alien, "Alien" },
        {(int)Pickaxe.Asteroid, "Asteroid"},
        {(int)Pickaxe.Bedrock, "Bedrock"},
        {(int)Pickaxe.BlackTopaz, "B & W"},
        {(int)Pickaxe.Bone, "Bone"},
        {(int)Pickaxe.Bunny, "Bunny"},
        {(int)Pickaxe.Cactus, "Cactus"},
        {(int)Pickaxe.Candy, "Candy"},
        {(int)Pickaxe.Chest, "Chest"},
        {(int)Pickaxe.Clay, "Clay"},
        {(int)Pickaxe.Cookie, "Cookie"},
        {(int)Pickaxe.Copper, "Arctic Copper"},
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
        {(int)Pickaxe.PotOfGold, "Pot of Gold"},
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
        {(int)Pickaxe.Tentacle, "Yogg's Tentacle"},
        {(int)Pickaxe.wood, "Wood"},
    };

    /// <summary>
    /// Mansion shares the title "Tundra" with Tundra, so the two biomes cannot be told apart by
    /// their displayed name.
    /// </summary>
    private Dictionary<int, string> BiomeTitles = new Dictionary<int, string>()
    {
        {(int)Struts.Biomes.Cave, "Cave" },
        {(int)Struts.Biomes.Desert, "Desert"},
        {(int)Struts.Biomes.Jungle, "Jungle"},
        {(int)Struts.Biomes.Mesa, "Mesa"},
        {(int)Struts.Biomes.Moon, "Moon"},
        {(int)Struts.Biomes.Nether, "Nether"},
        {(int)Struts.Biomes.Ocean, "Ocean"},
        {(int)Struts.Biomes.Plains, "Plain"},
        {(int)Struts.Biomes.Tundra, "Tundra"},
        {(int)Struts.Biomes.Mansion, "Tundra"},
        {(int)Struts.Biomes.Yogg, "Yogg"}
    };

    /// <summary>
    /// NONE has its own title, so a value of NONE returns "None" rather than the empty string.
    /// </summary>
    private Dictionary<int, string> SeasonTitles = new Dictionary<int, string>()
    {
        {(int)Struts.SpecialEvent.NONE, "None" },
        {(int)Struts.SpecialEvent.HARVEST, "Harvest"},
        {(int)Struts.SpecialEvent.WINTER, "Winter"},
        {(int)Struts.SpecialEvent.SPOOKY, "Spooky"},
        {(int)Struts.SpecialEvent.NEW_YEARS, "New Years"},
        {(int)Struts.SpecialEvent.LUCKY, "Lucky"},
        {(int)Struts.SpecialEvent.EGG_HUNT, "Egg Hunt"},
    };

    private Dictionary<int, string> GearGroupTitles = new Dictionary<int, string>()
    {
        {(int)GearInventoryScrollView.GearGroup.Armor, "Armor" },
        {(int)GearInventoryScrollView.GearGroup.Weapons, "Weapons"},
        {(int)GearInventoryScrollView.GearGroup.PlainBiome, "Plain Biome"},
        {(int)GearInventoryScrollView.GearGroup.DesertBiome, "Desert Biome"},
        {(int)GearInventoryScrollView.GearGroup.TundraBiome, "Tundra Biome"},
        {(int)GearInventoryScrollView.GearGroup.CaveBiome, "Cave Biome" },
        {(int)GearInventoryScrollView.GearGroup.NetherBiome, "Nether Biome"},
        {(int)GearInventoryScrollView.GearGroup.MesaBiome, "Mesa Biome"},
        {(int)GearInventoryScrollView.GearGroup.JungleBiome, "Jungle Biome"},
        {(int)GearInventoryScrollView.GearGroup.OceanBiome, "Ocean Biome"},
        {(int)GearInventoryScrollView.GearGroup.MoonBiome, "Moon Biome"},
        {(int)GearInventoryScrollView.GearGroup.ChestTreasures, "Chest Treasures"},
        {(int)GearInventoryScrollView.GearGroup.EggHuntEvent, "Egg Hunt Event"},
        {(int)GearInventoryScrollView.GearGroup.LuckyEvent, "Lucky Event"},
        {(int)GearInventoryScrollView.GearGroup.SpookyEvent, "Spooky Event"},
        {(int)GearInventoryScrollView.GearGroup.HarvestSeason, "Harvest Season"},
        {(int)GearInventoryScrollView.GearGroup.WinterSeason, "Winter Season"},
        {(int)GearInventoryScrollView.GearGroup.Companions, "Companions"},
        {(int)GearInventoryScrollView.GearGroup.SpecialItems, "Special Items"},
    };

    /// <summary>
    /// Dictionary mapping all Enum Dropdown item values to their string representation. The key is any of the enums
    /// that are interacted with in an InfoDropDownHandler, the values are strings. 
    /// </summary>
    public Dictionary<System.Type, object> enumTypeLookupDict;

    /// <summary>
    /// Each enum type is added exactly once, because Dictionary.Add throws on a duplicate key and
    /// that would make Instance fail. CommonTextTitle is not registered, so GetLocString returns
    /// the empty string for every CommonText value.
    /// </summary>
    private Translation()
    {
        // The field initializers above have already run when this body executes, so every title
        // table exists before it is stored here.
        enumTypeLookupDict = new Dictionary<System.Type, object>();
        enumTypeLookupDict.Add(typeof(Struts.IAP), IAPTitles);
        enumTypeLookupDict.Add(typeof(Struts.StorePowerups), StorePowerUpsTitles);
        enumTypeLookupDict.Add(typeof(Struts.SeasonalItem), SeasonalItemTitles);
        enumTypeLookupDict.Add(typeof(Struts.SpecialItem), SpecialItemTitles);
        enumTypeLookupDict.Add(typeof(Struts.BiomeItem), BiomeItemTitles);
        enumTypeLookupDict.Add(typeof(Struts.PPSCompanion), PPSCompanionTitles);
        enumTypeLookupDict.Add(typeof(Struts.ChestTreasure), ChestTreasureTitles);
        enumTypeLookupDict.Add(typeof(Struts.SeasonalTreasure), SeasonalTreasureTitles);
        enumTypeLookupDict.Add(typeof(Pickaxe), PickaxeTitles);
        enumTypeLookupDict.Add(typeof(Struts.Biomes), BiomeTitles);
        enumTypeLookupDict.Add(typeof(Struts.SpecialEvent), SeasonTitles);
        enumTypeLookupDict.Add(typeof(GearInventoryScrollView.GearGroup), GearGroupTitles);
    }

    /// <summary>
    /// Single shared instance, built the first time it is read. Every title table and the lookup
    /// map are created together at that moment.
    /// </summary>
    public static Translation Instance
    {
        get
        {
            // Lazy creation with no lock. Two threads reaching this at once could each build an
            // instance, so it assumes access from a single thread, such as Unity's main thread.
            if (instance == null)
            {
                instance = new Translation();
            }
            return instance;
        }
    }

    /// <summary>
    /// Static method used to get the string representation of any enum being used in an Dropdown List, Text, or UI component of any type.
    /// 
    /// Ex.) Get the title text for the pickaxe, Pickaxe.wood, to display on a text component.
    /// Translation.GetLocString(Pickaxe.wood)
    /// </summary>
    /// <param name="enumItem">Any enum object </param>
    public static string GetLocString(System.Enum enumItem)
    {
        // Stays empty unless both the enum type and the value are found, so callers always get a
        // non-null string back.
        string locString = string.Empty;
        // Convert.ChangeType goes through the enum's IConvertible, so it throws if the enum's
        // underlying type cannot fit in an int, for example a ulong value above int.MaxValue. A
        // null enumItem is not guarded here and fails on this line or the GetType call below.
        int enumID = (int)System.Convert.ChangeType(enumItem, typeof(int));
        // An enum type that was never registered in the constructor falls through and gets the
        // empty string, not an exception. Callers cannot tell "unknown type" apart from "unknown
        // value".
        if (Instance.enumTypeLookupDict.ContainsKey(enumItem.GetType()))
        {
            // Every value stored in enumTypeLookupDict must be a Dictionary<int, string>. Any
            // other object makes the "as" cast yield null, and dict.ContainsKey then throws a
            // NullReferenceException.
            Dictionary<int, string> dict = Instance.enumTypeLookupDict[enumItem.GetType()] as Dictionary<int, string>;
            // A value with no entry in its table, such as CommonText.Buy or any enum member added
            // later without a title, returns the empty string.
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
