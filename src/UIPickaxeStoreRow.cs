/*
 * Shows one purchasable pickaxe row in the store: icon, localized name, cost in a block currency,
 * crit, strength rank and power icon, all taken from the targetItem data row after asking it to
 * recompute. While activated it listens for blocks being added so the cost label reacts to
 * inventory changes. The buy button tries the block purchase and reports back to the parent tab,
 * which counts failures.
 */
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPickaxeStoreRow : MonoBehaviour
{
    public PickaxeStoreScrollView.PickaxeStoreRow targetItem;

    public Image icon;
    
    public Image costIcon;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public Localize nameTextLoc;

    public Button buyButton;

    public TextMeshProUGUI strengthText;

    public TextMeshProUGUI critText;

    public RawImage powerIcon;

    public UIPickaxeStoreTab parentTab;

    public bool hideSelf = true;

    public void OnActivate()
    {
        GameData.BlockAddedEvent += this.GameData_BlockAddedEvent;
    }

    public void OnDeactivate()
    {
        GameData.BlockAddedEvent -= this.GameData_BlockAddedEvent;
    }

    /// <summary>
    /// Unhooking here as well keeps the static event from calling into a destroyed row.
    /// </summary>
    void OnDestroy() 
    { 
        GameData.BlockAddedEvent -= this.GameData_BlockAddedEvent;
    }

    public void UpdateView()
    {
        if (null == targetItem)
        {
            return;
        }


        targetItem.UpdateItem();

        icon.sprite = PickaxeController.GetPickaxeSprite(targetItem.pick);
        nameTextLoc.SetTerm( targetItem.labelTerm );
        UpdateCost();

        costIcon.sprite = targetItem.currencyCostTex;
        critText.text = targetItem.critStr;
        strengthText.text = targetItem.strRank;
        powerIcon.texture = targetItem.powIcon;

        // Parsed as (activeSelf != !skipped) && hideSelf, so visibility is only toggled when
        // hideSelf is set and the state actually differs.
        if( gameObject.activeSelf != !targetItem.skipped && hideSelf )
            gameObject.SetActive(!targetItem.skipped);
    }

	public void OnBuyButton()
	{
        if( GameData.purchasePickaxeWithBlock( targetItem.pick, targetItem.iCost ) )
        {
            parentTab.UpdateView();
            UIScreenManager.Instance.BackToRoot();
        }else{
            // Failed purchases are counted on the parent tab; every fifth failure resets the count
            // and shows a FlybyPopup for the missing currency block.
            parentTab.errorCount++;
            if( parentTab.errorCount >= 5 )
            {
                parentTab.errorCount = 0;
                ResourceManager.PopupViewController.ShowPopup( new FlybyPopup(targetItem.iCost.currencyBlock, 2.5f) );
            }
        }

        // Runs after both outcomes so the tab reflects the attempt even when the purchase fails.
        parentTab.UpdateView();
	}

    public void OnInfoButton()
    {
        ResourceManager.PopupViewController.ShowPopup( new PickaxeInfoPopup( targetItem.pick ) );
    }

    private void UpdateCost()
    {
        if (null == targetItem)
        {
            return;
        }

        if (null != targetItem.iCost)
        {
            int currentBlock = GameData.activeBlockInventory[(int)targetItem.iCost.currencyBlock];
            bool isAffordable = currentBlock >= targetItem.iCost.cost;
            // Example: holding 3 blocks against a cost of 10 gives "3/" followed by
            // costLabelSuffix in red; holding 10 or more shows costLabelSuffix alone in white.
            costText.text = isAffordable ? targetItem.costLabelSuffix : currentBlock + "/" + targetItem.costLabelSuffix;
            costText.color = isAffordable ? Color.white : Color.red;
        }
    }

    private void GameData_BlockAddedEvent(BlockIndex blockIndex, int numOfBlocks)
    {
        if (null == targetItem)
        {
            return;
        }

        // Only blocks of the row's own currency can change its affordability, so other block types
        // are ignored.
        if (targetItem.iCost != null && targetItem.iCost.currencyBlock == blockIndex)
        {
            UpdateCost();
        }
    }
}
