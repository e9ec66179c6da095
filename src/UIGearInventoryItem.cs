/*
 * Shows one gear item as an inventory cell and opens a detail popup when it is clicked. UpdateView
 * refreshes the item, hides the cell for hidden or skipped items, sets the icon and shows a lock
 * overlay for locked items. OnItemClick sends mythical items to the mythical popup, wrapped as a
 * store item and marked as opened from the inventory, and sends every other item to the gear info
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Struts;

public class UIGearInventoryItem : MonoBehaviour
{
    public GearItem gearItem;
    public Image icon;
    public GameObject lockedRoot;

    public void UpdateView()
    {
        if (gearItem == null) return;
        gearItem.UpdateItem();

        // There is no early return after hiding, so the icon and lock overlay are still updated.
        if (gearItem.hidden || gearItem.skipped)
        {
            gameObject.SetActive(false);
        }
        
        icon.sprite = gearItem.Img;

        lockedRoot.SetActive(!gearItem.unlocked);
    }

    public void OnItemClick()
    {
        if ( gearItem.iType == ItemType.MythicalItem )
        {
            UIScreenManager.Instance.Show( "MythicalBlockPopup" );
            UIMythicalBlockPopup mythicalBlockPopup = UIScreenManager.Instance.GetScreenComponent<UIMythicalBlockPopup>();
            if ( null != mythicalBlockPopup )
            {
                mythicalBlockPopup.IsInventoryPopup = true;
                GearStoreItem gearStoreItem = new GearStoreItem( ItemType.MythicalItem, gearItem.itemIndex );
                mythicalBlockPopup.AssignItem( gearStoreItem );
            }
        }
        else
        {
            UIScreenManager.Instance.Show( "GearInfoPopup" );
            UIGearInfoPopup gearInfoPopup = UIScreenManager.Instance.GetActiveScreenComponent<UIGearInfoPopup>();
            gearInfoPopup.SetGearItem( gearItem );
        }
    }
}
