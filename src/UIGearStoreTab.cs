/*
 * Builds the gear store tab's list of pooled item widgets from GameData's gear store items,
 * refreshes them, and orders them on screen with a prestige upsell banner on top. Activate runs
 * the steps in a fixed order. initGearStoreData spawns one widget per distinct, non-skipped item
 * into m_gearToWidgetDict. UpdateView refreshes every widget and decides whether the upsell shows.
 * UpdateSortOrder then reorders the widgets by sibling index. The dictionary is the state each
 * step shares, and items left out of it get no widget and no place in the sort.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGearStoreTab : UISubcanvas
{
    /// <summary>
    /// Keys are exactly the items currently shown, each mapped to the pooled widget spawned for it;
    /// UpdateView, UpdateSortOrder and the activate and deactivate loops all iterate this
    /// dictionary.
    /// </summary>
    private Dictionary<GearStoreItem, UIGearStoreItem> m_gearToWidgetDict = new Dictionary<GearStoreItem, UIGearStoreItem>();

    public LayoutGroup layout;
    public GameObject itemTemplate;
    public GameObject prestigeUpSellRoot;
    public I2.Loc.LocalizationParamsManager prestigeUpSellLocParam;

    /// <summary>
    /// Filled at runtime by initGearStoreData with the buy button of the boots equipment widget; it
    /// is only assigned when such a widget is spawned, so otherwise it keeps its earlier value.
    /// </summary>
    [HideInInspector]
    public Button bootsBuyButton;

    private List<GearStoreItem> m_gearItems = new List<GearStoreItem>();
    /// <summary>
    /// Parameter name in the upsell's localized text that receives the next prestige tier name.
    /// </summary>
    private const string upsellKey = "TIER";

    protected override void Activate()
    {
        base.Activate();

        initGearStoreData();

        UpdateView();
        UpdateSortOrder();

        //Have to do this here because OnActivate() is called before Activate() here.
        foreach(UIGearStoreItem gearStoreItem in m_gearToWidgetDict.Values)
        {
            gearStoreItem.OnActivate();
        }
    }

    protected override void Deactivate()
    {
        base.Deactivate();

        foreach(UIGearStoreItem gearStoreItem in m_gearToWidgetDict.Values)
        {
            gearStoreItem.OnDeactivate();
        }
    }

    private void initGearStoreData()
    {
        //Remove any that are currently active
        foreach (GearStoreItem item in m_gearToWidgetDict.Keys)
        {
            // Returns each previously spawned widget to the pool before the dictionary is cleared,
            // so a repeated activation rebuilds the list instead of stacking new widgets on the
            // old ones.
            M8.PoolController.ReleaseAuto(m_gearToWidgetDict[item].transform);
        }
        m_gearToWidgetDict.Clear();
        
        
        // GameData's structures are reinitialised first, and its gear item list then becomes this
        // tab's source.
        GameData.InitStructData();
        m_gearItems = GameData.GearStoreItemList;

        var gearItemsPool = M8.PoolController.CreatePool("UIGearStoreItems");
        // Registers the item template in the pool, passing the item count for both size arguments.
        gearItemsPool.AddType(itemTemplate.transform, m_gearItems.Count, m_gearItems.Count);

        for (int i = 0; i < m_gearItems.Count; ++i)
        {
            // Guards against an item appearing twice in the list, since Add below would throw on a
            // duplicate key.
            if (m_gearToWidgetDict.ContainsKey(m_gearItems[i]))
            {
                continue;
            }

            // UpdateItem runs before the skipped check so the flag reflects current state; a
            // skipped item gets no widget and so stays out of the view refresh, the upsell check
            // and the sort.
            m_gearItems[i].UpdateItem();
            if(m_gearItems[i].skipped)
            {
                continue;
            }

            var gearItemWidgetTransform = M8.PoolController.Spawn("UIGearStoreItems", itemTemplate.name, itemTemplate.name, layout.transform);

            UIGearStoreItem gearItemWidget = gearItemWidgetTransform.GetComponent<UIGearStoreItem>();
            gearItemWidget.targetItem = m_gearItems[i]; 
            gearItemWidget.parentTab = this;

            // Only the boots equipment entry exposes its buy button through bootsBuyButton.
            if (gearItemWidget.targetItem.iType == Struts.ItemType.Equipment && gearItemWidget.targetItem.itemIndex == (int)PPSEquipment.Boots)
            {
                bootsBuyButton = gearItemWidget.buyButton;
            }

            m_gearToWidgetDict.Add(m_gearItems[i], gearItemWidget);
        }
    }

    public void UpdateView()
    {
        // Set true only by a widget whose item is boots equipment and not skipped; the banner
        // below shows when no such widget exists and prestige is below its maximum, otherwise it
        // is hidden if currently active.
        bool isAllBootsMaxed = false;
        foreach (GearStoreItem gearstoreitem in m_gearToWidgetDict.Keys)
        {
            UIGearStoreItem gearItemUI = m_gearToWidgetDict[gearstoreitem];
            gearItemUI.UpdateView();

            //upsell logic
            if(gearItemUI.targetItem.iType == Struts.ItemType.Equipment && gearItemUI.targetItem.itemIndex == (int)PPSEquipment.Boots && !gearItemUI.targetItem.skipped)
            {
                isAllBootsMaxed = true;
            }
        }

        // if we are not at max prestige and all boots are not upgradable
        if(!isAllBootsMaxed && PrestigeController.Level < PrestigeController.MaxLevel)
        {
            // Example: at prestige level 2 with a higher maximum, the TIER parameter gets the name
            // of tier 3, and the banner is moved to the top of the layout.
            prestigeUpSellLocParam.SetParameterValue(upsellKey, ItemTiers.GetTierName(PrestigeController.Level + 1));
            prestigeUpSellRoot.transform.SetSiblingIndex(0);
            prestigeUpSellRoot.SetActive(true);
        }
        else if(prestigeUpSellRoot.activeInHierarchy)
        {
            prestigeUpSellRoot.SetActive(false);
        }
    }

    private void UpdateSortOrder()
    {
        List <GearStoreItem> keyList = new List<GearStoreItem>(m_gearToWidgetDict.Keys);
        // Comparator applied to the shown items; the original list index breaks ties.
        keyList.Sort(delegate (GearStoreItem item1, GearStoreItem item2)
        {
            if(item1.iCost != null && item2.iCost != null)
            {
                bool item1Diamond = item1.iCost.currencyBlock == BlockIndex.Runic;
                bool item2Diamond = item2.iCost.currencyBlock == BlockIndex.Runic;

                if (item1.affordable == item2.affordable)
                {
                    // Both costs set and affordability equal: original list order decides, so
                    // indices 4 and 7 put 4 first.
                    return item1.originalListIndex < item2.originalListIndex ? -1 : 1;
                }
                else if(item1Diamond && !item2Diamond)
                {
                    // Affordability differs and only item1 costs Runic: item1 goes after item2,
                    // even when item1 is the affordable one.
                    return 1;
                }
                else if(!item1Diamond && item2Diamond)
                {
                    return -1;
                }
            }

            // Reached when either cost is null, or both costs are set with differing affordability
            // and the same currency kind: affordable items come first.
            if (item1.affordable && !item2.affordable)
            {
                return -1;
            }
            else if (!item1.affordable && item2.affordable)
            {
                return 1;
            }
            else
            {
                return item1.originalListIndex < item2.originalListIndex ? -1 : 1;
            }
        });

        for (int index = 0; index < keyList.Count; ++index)
        {
            var item = keyList[index];

            UIGearStoreItem widget = m_gearToWidgetDict[item];
            // Sibling order inside the layout is the visual order, so index 0 is drawn first.
            widget.transform.SetSiblingIndex(index);

            bool shouldHideDivider = index == (keyList.Count - 1);
            // Only the last widget hides its divider; SetActive is called only when the current
            // state differs from the wanted one.
            if (null != widget.dividerObject && shouldHideDivider == widget.dividerObject.activeSelf)
            {
                widget.dividerObject.SetActive(!shouldHideDivider);
            }
        }

        // Done after the widgets are reordered, because setting their sibling indices can push the
        // banner down.
        prestigeUpSellRoot.transform.SetSiblingIndex(0);
    }
}
