/// <summary>
/// A row of the gear store: an equipment piece, a biome item or a mythical item, with the price of
/// its next level. UpdateItem reads the levels from GameData; skipped means the next level can't be
/// had now (its biome locked, the prestige's levels used up, a mythical block never found).
/// </summary>
public class GearStoreItem
{
    public const int BIOME_ITEM_LEVELS_PER_PRESTIGE = 10;

    public Struts.ItemType iType;
    public int itemIndex;
    public int originalListIndex;
    public int level;
    public ItemCost iCost;
    public bool affordable;
    public bool skipped;

    public GearStoreItem(Struts.ItemType type, int index)
    {
        iType = type;
        itemIndex = index;
    }

    public void UpdateItem()
    {
        switch (iType)
        {
            case Struts.ItemType.Equipment:
                level = GameData.ppsEquipmentLevels[itemIndex];
                skipped = !PPSGear.IsLevelAvailable(level + 1);
                iCost = PPSGear.GetCostForLevel((PPSEquipment)itemIndex, level + 1);
                break;
            case Struts.ItemType.BiomeSpecific:
                level = GameData.biomeItems[itemIndex];
                skipped = !GameData.biomesUnlocked[(int)PPSBiomeItems.GetBiomeForItem((BiomeItem)itemIndex)] ||
                          level >= BIOME_ITEM_LEVELS_PER_PRESTIGE * (PrestigeController.Level + 1);
                iCost = PPSBiomeItems.GetCostForLevel((BiomeItem)itemIndex, level + 1);
                break;
            case Struts.ItemType.MythicalItem:
                level = GameData.mythicalItemLevels[itemIndex];
                iCost = MythicalBlockController.GetLevelCost((MythicalPPSItemType)itemIndex);
                skipped = level == 0 && GameData.totalBlockInventory[(int)iCost.currencyBlock] == 0;
                break;
            default:
                skipped = true;
                break;
        }

        affordable = !skipped && iCost != null && GameData.activeBlockInventory[(int)iCost.currencyBlock] >= iCost.cost;
    }

    /// <summary>
    /// Buys the next level: spends its price and raises the level (and PPS); refused, with nothing
    /// spent, when the level can't be had or the blocks are short.
    /// </summary>
    public bool Purchase()
    {
        UpdateItem();
        if (skipped)
        {
            return false;
        }

        bool bought;
        if (iType == Struts.ItemType.MythicalItem)
        {
            bought = MythicalBlockController.LevelUpItem((MythicalPPSItemType)itemIndex);
        }
        else
        {
            bought = GameData.AttemptToSpendCurrency(iCost, iType.ToString());
            if (bought)
            {
                if (iType == Struts.ItemType.Equipment)
                    GameData.ppsEquipmentLevels[itemIndex]++;
                else
                    GameData.biomeItems[itemIndex]++;
                GameData.updatePPS();
            }
        }

        UpdateItem();
        return bought;
    }
}
