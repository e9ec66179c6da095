/*
 * Builds one inventory tile's state from the saved game. The constructor calls UpdateItem at once,
 * and UpdateItem can be called again later to pick up new levels. For each item type, UpdateItem
 * reads a level from GameData (or from a record, or a sum) and a sprite path, then derives
 * unlocked, hidden and the sprite from them. GetNumUnlocked and GetNumUnlockable give the owned
 * and possible counts, both resting on the level UpdateItem last set.
 */
using UnityEngine;

/// <summary>
/// A tile of the gear inventory: what the player owns of one item, read from GameData by
/// UpdateItem. An item never owned is hidden (shown as a question mark) where it comes by luck
/// (treasures, seasonal items, companions, the trophy and the relic) and locked otherwise.
/// </summary>
public class GearItem
{
    public Struts.ItemType iType;
    public int itemIndex;
    public int level;
    public bool unlocked;
    public bool hidden;
    public bool skipped;
    public Sprite Img;
    public Sprite GlowImg;
    public Color GlowColor = Color.white;

    public GearItem(Struts.ItemType type, int index)
    {
        iType = type;
        itemIndex = index;
        UpdateItem();
    }

    public void UpdateItem()
    {
        string path;
        // Each case sets level and path. The enum cast turns the index into the member whose name
        // ends the resource path, so the index must be a valid slot in that GameData array.
        switch (iType)
        {
            case Struts.ItemType.Equipment:
                level = GameData.ppsEquipmentLevels[itemIndex];
                path = PPSGear.equipmentTexPath + (PPSEquipment)itemIndex;
                break;
            case Struts.ItemType.BiomeSpecific:
                level = GameData.biomeItems[itemIndex];
                path = PPSBiomeItems.biomeItemTexPath + (BiomeItem)itemIndex;
                break;
            case Struts.ItemType.Treasure:
                // Treasures are either owned or not, so the flag becomes level 1 or 0.
                level = GameData.chestTreasures[itemIndex] ? 1 : 0;
                path = PPSGear.treasureTexPath + (Struts.ChestTreasure)itemIndex;
                break;
            case Struts.ItemType.SeasonalItem:
                level = GameData.seasonalItemLevels[itemIndex];
                path = PPSGear.seasonTexPath + (SeasonalItem)itemIndex;
                break;
            case Struts.ItemType.SeasonalTreasure:
                level = GameData.seasonalTreasures[itemIndex] ? 1 : 0;
                path = PPSGear.seasonTexPath + (SeasonalTreasure)itemIndex;
                break;
            case Struts.ItemType.Companion:
                level = GameData.ppsCompanionLevels[itemIndex];
                path = "Textures/Items/Companions/" + (Struts.PPSCompanion)itemIndex;
                break;
            case Struts.ItemType.Boss:
                // The trophy counts as owned once any boss win is recorded, whatever the index.
                level = RecordsController.GetIntRecord(Record.BunnyBossWins) > 0 ? 1 : 0;
                path = "Textures/Items/Boss/BunnyTrophy";
                break;
            case Struts.ItemType.Legacy:
                level = 0;
                // The relic's level is the sum of all relic levels, so owning any relic level
                // unlocks it.
                foreach (int relicLevel in GameData.legacyRelicLevels)
                {
                    level += relicLevel;
                }
                path = "Textures/Items/LegacyRelic";
                break;
            case Struts.ItemType.MythicalItem:
                level = GameData.mythicalItemLevels[itemIndex];
                // Mythical items take their icon from their definition below, not from Resources.
                path = null;
                break;
            default:
                // Unknown types end with level 0 and no sprite. They are hidden, since the hidden
                // check exempts only three types.
                level = 0;
                path = null;
                break;
        }

        unlocked = level > 0;
        hidden = !unlocked && iType != Struts.ItemType.Equipment && iType != Struts.ItemType.BiomeSpecific &&
                 iType != Struts.ItemType.MythicalItem;
        Img = iType == Struts.ItemType.MythicalItem
            ? MythicalBlockController.MythicalItemDefinitions[(MythicalPPSItemType)itemIndex].Icon
            : path == null ? null : Resources.Load<Sprite>(path);
    }

    /// <summary>Unlocks counted for the progress line: one per level owned, or one for an item had.</summary>
    public int GetNumUnlocked()
    {
        if (iType == Struts.ItemType.Equipment || iType == Struts.ItemType.BiomeSpecific)
        {
            return level;
        }
        return unlocked ? 1 : 0;
    }

    /// <summary>
    /// For equipment, the total grows with prestige: LevelsPerTier times (prestige level + 1), so
    /// three tiers' worth at prestige 2. Biome items get 10 per prestige step, matching the cap
    /// GearStoreItem puts on buying. Every other item counts once.
    /// </summary>
    public int GetNumUnlockable()
    {
        if (iType == Struts.ItemType.Equipment)
        {
            return PPSGear.LevelsPerTier * (PrestigeController.Level + 1);
        }
        if (iType == Struts.ItemType.BiomeSpecific)
        {
            return GearStoreItem.BIOME_ITEM_LEVELS_PER_PRESTIGE * (PrestigeController.Level + 1);
        }
        return 1;
    }
}
