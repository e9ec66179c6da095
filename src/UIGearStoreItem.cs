/*
 * Drives one gear store row from its GearStoreItem, which UpdateView asks to recompute before it
 * reads the item's level, cost, affordability and skip flag. OnActivate and OnDeactivate tie the
 * row to the static block events, so any change in the block balance redraws it. A successful
 * purchase plays a sound and redraws the parent tab before the row itself. The info button opens
 * one of two popups and hands it the item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A row of the gear store tab: the item, its next level and that level's price; the buy button
/// buys it (refused when short). A row whose next level can't be had hides itself.
/// </summary>
public class UIGearStoreItem : MonoBehaviour
{
    public GearStoreItem targetItem;
    public UIGearStoreTab parentTab;
    public GameObject dividerObject;
    public Button buyButton;

    public Image icon;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI costText;
    public Image costIcon;

    public void OnActivate()
    {
        // Removing before adding keeps a repeated OnActivate from subscribing twice, so each event
        // still causes a single redraw.
        GameData.BlockAddedEvent -= OnBlocksAdded;
        GameData.BlockAddedEvent += OnBlocksAdded;
        GameData.OnBlockSpentEvent -= UpdateView;
        GameData.OnBlockSpentEvent += UpdateView;
    }

    public void OnDeactivate()
    {
        GameData.BlockAddedEvent -= OnBlocksAdded;
        GameData.OnBlockSpentEvent -= UpdateView;
    }

    /// <summary>
    /// The events are static, so without this a destroyed row would stay subscribed.
    /// </summary>
    void OnDestroy()
    {
        OnDeactivate();
    }

    /// <summary>
    /// The block and count are ignored: any block gained redraws the whole row.
    /// </summary>
    void OnBlocksAdded(BlockIndex block, int count)
    {
        UpdateView();
    }

    public void UpdateView()
    {
        if (targetItem == null)
        {
            return;
        }

        targetItem.UpdateItem();
        // SetActive runs only when the two disagree. For example, skipped true while active gives
        // SetActive(false).
        if (gameObject.activeSelf == targetItem.skipped)
        {
            gameObject.SetActive(!targetItem.skipped);
        }

        icon.sprite = new GearItem(targetItem.iType, targetItem.itemIndex).Img;
        nameText.text = GetName();
        // The shown level is one above the stored one, so level 3 reads "4".
        levelText.text = (targetItem.level + 1).ToString();
        costText.text = targetItem.iCost.cost.ToString();
        costText.color = targetItem.affordable ? Color.white : ResourceManager.darkred;
        // A currency block without an entry in the dictionary leaves the cost icon empty.
        costIcon.sprite = BlockLevelManager.BlockDataDict.ContainsKey(targetItem.iCost.currencyBlock)
            ? BlockLevelManager.BlockDataDict[targetItem.iCost.currencyBlock].Icon : null;
        buyButton.interactable = targetItem.affordable;
    }

    string GetName()
    {
        switch (targetItem.iType)
        {
            case Struts.ItemType.Equipment: return PPSGear.GetCurrentName((PPSEquipment)targetItem.itemIndex);
            case Struts.ItemType.BiomeSpecific: return Localizer.GetLocalString((BiomeItem)targetItem.itemIndex);
            case Struts.ItemType.MythicalItem: return Localizer.GetLocalString((MythicalPPSItemType)targetItem.itemIndex);
            default: return string.Empty;
        }
    }

    public void OnBuyButton()
    {
        if (targetItem.Purchase())
        {
            AudioManager.Play(ResourceManager.AudioLabel.ChestItemSpecial);
            if (parentTab != null)
            {
                parentTab.UpdateView();
            }
        }
        // This runs whether or not the purchase went through, so a refused buy still refreshes the
        // price colour and button.
        UpdateView();
    }

    /// <summary>A mythical item previews its next level; other gear shows its info.</summary>
    public void OnInfoButton()
    {
        if (targetItem.iType == Struts.ItemType.MythicalItem)
        {
            UIScreenManager.Instance.Show("MythicalBlockPopup");
            // This popup is found by searching the screens from the top down, while the info popup
            // below is looked up only on the top screen.
            UIMythicalBlockPopup popup = UIScreenManager.Instance.GetScreenComponent<UIMythicalBlockPopup>();
            if (popup != null)
            {
                popup.IsInventoryPopup = false;
                popup.AssignItem(targetItem);
            }
        }
        else
        {
            UIScreenManager.Instance.Show("GearInfoPopup");
            UIGearInfoPopup popup = UIScreenManager.Instance.GetActiveScreenComponent<UIGearInfoPopup>();
            if (popup != null)
            {
                popup.SetGearItem(new GearItem(targetItem.iType, targetItem.itemIndex));
            }
        }
    }
}
