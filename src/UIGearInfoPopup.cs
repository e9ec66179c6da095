/*
 * Fills the gear info popup for one item. SetGearItem updates the item first, then picks the name
 * and PPS text by the item's type, reading the rate from that type's own source. Types the switch
 * does not list keep the default name and an empty PPS line.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The "GearInfoPopup" modal: a gear item's picture, name, level and what it adds to the PPS.
/// </summary>
public class UIGearInfoPopup : UIScreenManager.UIScreen
{
    public Image icon;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI ppsText;

    public override void Show()
    {
        base.Show();
        AudioManager.Play(ResourceManager.AudioLabel.DetailPopup, 0);
    }

    public void SetGearItem(GearItem item)
    {
        item.UpdateItem();
        icon.sprite = item.Img;
        // Items at level 1 or below show no level line.
        levelText.text = item.level > 1 ? "Level " + item.level : string.Empty;

        string pps = string.Empty;
        // The four type cases that check hidden keep "???" and an empty PPS line for hidden items.
        // The Equipment, BiomeSpecific and MythicalItem cases set a name whether or not the item
        // is hidden.
        string name = item.hidden ? "???" : string.Empty;
        switch (item.iType)
        {
            case Struts.ItemType.Equipment:
                name = PPSGear.GetCurrentName((PPSEquipment)item.itemIndex);
                // The rate is read for at least level 1, so an item at level 0 shows its level 1
                // rate.
                pps = PPSGear.GetPPSrateForItem((PPSEquipment)item.itemIndex, Mathf.Max(1, item.level)) + " PPS";
                break;
            case Struts.ItemType.BiomeSpecific:
                name = Localizer.GetLocalString((BiomeItem)item.itemIndex);
                pps = PPSBiomeItems.GetPPSrateForItem((BiomeItem)item.itemIndex, Mathf.Max(1, item.level)) + " PPS";
                break;
            case Struts.ItemType.Treasure:
                if (!item.hidden)
                {
                    name = Localizer.GetLocalString((Struts.ChestTreasure)item.itemIndex);
                    // The strength is a fraction shown as a percentage: 0.25 becomes "+25% PPS".
                    pps = "+" + (Struts.getTreasureStrength((Struts.ChestTreasure)item.itemIndex) * 100d) + "% PPS";
                }
                break;
            case Struts.ItemType.SeasonalItem:
                if (!item.hidden)
                {
                    name = Localizer.GetLocalString((SeasonalItem)item.itemIndex);
                    // The per-level strength times the level, with no clamp. A strength of 2 at
                    // level 3 shows "6 PPS", and level 0 shows "0 PPS".
                    pps = SeasonalGear.GetSeasonalItemStrength((SeasonalItem)item.itemIndex) * item.level + " PPS";
                }
                break;
            case Struts.ItemType.SeasonalTreasure:
                if (!item.hidden)
                {
                    name = Localizer.GetLocalString((SeasonalTreasure)item.itemIndex);
                    pps = "+" + (SeasonalGear.GetSeasonalTreasureStrength((SeasonalTreasure)item.itemIndex) * 100d) + "% PPS";
                }
                break;
            case Struts.ItemType.Companion:
                if (!item.hidden)
                {
                    name = Localizer.GetLocalString((Struts.PPSCompanion)item.itemIndex);
                    pps = Struts.getPPSCompanionStrength((Struts.PPSCompanion)item.itemIndex) * item.level + " PPS";
                }
                break;
            case Struts.ItemType.MythicalItem:
                name = Localizer.GetLocalString((MythicalPPSItemType)item.itemIndex);
                // The level is passed unclamped, and the rate is formatted by
                // GUIUtil.SuffixifyDouble rather than printed raw.
                pps = GUIUtil.SuffixifyDouble(MythicalBlockController.GetPPSForMythicalItem((MythicalPPSItemType)item.itemIndex, item.level)) + " PPS";
                break;
        }

        nameText.text = name;
        ppsText.text = pps;
    }
}
