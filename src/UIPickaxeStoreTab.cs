/*
 * Builds a store list of pickaxes that are locked, purchasable and not hidden, spawning one pooled
 * row widget per pickaxe under the layout the first time the tab activates. Each data row is
 * mapped to its widget in a dictionary. UpdateView re-sorts the data so affordable rows come
 * first, copies that order onto the widgets' sibling indices and refreshes every widget. When no
 * row is left unskipped, an empty-state text appears whose term names the unlock goal still open.
 * Activate and Deactivate forward to every row widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPickaxeStoreTab : UISubcanvas
{
	public LayoutGroup layout;
	public GameObject itemTemplate;
	public I2.Loc.Localize emptyTextLoc;
	public int errorCount;
	
	/// <summary>
	/// Maps each data row to its spawned widget so that UpdateView can find a row's widget after
	/// the data list has been re-sorted.
	/// </summary>
	private Dictionary<PickaxeStoreScrollView.PickaxeStoreRow, UIPickaxeStoreRow> m_pickToWidgetDict = new Dictionary<PickaxeStoreScrollView.PickaxeStoreRow, UIPickaxeStoreRow>();
	private List<PickaxeStoreScrollView.PickaxeStoreRow> m_pickItems = new List<PickaxeStoreScrollView.PickaxeStoreRow>();
	private bool m_init;

	private const string emptyNeedBiome = "UI_MENUS/PICKAXE_STORE_EMPTY_BIOME";
	private const string emptyNeedSpecial = "UI_MENUS/PICKAXE_STORE_EMPTY_SPECIAL";
	private const string emptyNeedChest = "UI_MENUS/PICKAXE_STORE_EMPTY_CHEST";
	private const string emptyAllUnlocked = "UI_MENUS/PICKAXE_STORE_EMPTY_DONE";

	public UIPickaxeStoreTab() : base() { }

	//from UISubcanvas
	protected override void Activate()
    {
		base.Activate();

        // Rows are spawned only on the first activation; later activations only re-sort and
        // refresh the existing widgets.
        if (!m_init)
        {
			initPickStoreData();
			m_init = true;
		}

        // Runs before the rows' OnActivate on each activation, so the affordability order is
        // current whenever the tab opens.
        UpdateView();
		
		foreach (UIPickaxeStoreRow temp in m_pickToWidgetDict.Values)
		{
            temp.OnActivate();
		}
	}

	protected override void Deactivate()
	{
		base.Deactivate();

		foreach (UIPickaxeStoreRow temp in m_pickToWidgetDict.Values)
		{
			temp.OnDeactivate();
		}
	}
	
	void initPickStoreData()
    {
		List<PickaxeStoreScrollView.PickaxeStoreRow> pickItems = new List<PickaxeStoreScrollView.PickaxeStoreRow>();

		// Walks PickaxeRenderOrder up to the length of GameData.pickaxeLevels, so the store rows
		// keep render order.
		for (int i = 0; i < GameData.pickaxeLevels.Length; i++)
        {
			Pickaxe pickID = PickaxeController.PickaxeRenderOrder[i];
			if (PickaxeController.IsLocked(pickID) &&
				PickaxeController.IsPurchasable(pickID) &&
				!PickaxeController.GetIsHidden(pickID))
            {
                PickaxeStoreScrollView.PickaxeStoreRow pickRow = new PickaxeStoreScrollView.PickaxeStoreRow(pickID);
                pickItems.Add(pickRow);
            }
		}

		// The pool has to exist before the Spawn calls below, and it is given the filtered row
		// count.
		M8.PoolController.CreatePool("UIPickaxeStoreRow").AddType(itemTemplate.transform, pickItems.Count, pickItems.Count, null);

		for (int i = 0; i < pickItems.Count; i++)
		{
			Transform itemTransform = M8.PoolController.Spawn("UIPickaxeStoreRow", itemTemplate.name, itemTemplate.name, layout.transform);
            UIPickaxeStoreRow pickSlot = itemTransform.GetComponent<UIPickaxeStoreRow>();
			pickSlot.targetItem = pickItems[i];
			// The index records the row's place in the filtered render order; the sort in
			// UpdateView uses it to break ties. For example, A(0, unaffordable), B(1, affordable)
			// and C(2, affordable) sort to B, C, A.
			pickSlot.targetItem.originalListIndex = i;
			pickSlot.UpdateView();

            pickSlot.parentTab = this;
			m_pickToWidgetDict.Add(pickSlot.targetItem, pickSlot);
		}

		m_pickItems = pickItems;
		UpdateView();
    }

    public void UpdateView()
    {
        //Sort affordable items first, otherwise keep original order
        m_pickItems.Sort(delegate (PickaxeStoreScrollView.PickaxeStoreRow x, PickaxeStoreScrollView.PickaxeStoreRow y)
        {
			bool xPerfAffordable = x.IsAffordable();
			bool yPerfAffordable = y.IsAffordable();

			// Breaking ties on the original index gives a total order, so the unstable List.Sort
			// cannot shuffle rows whose affordability is equal.
			if (xPerfAffordable == yPerfAffordable)
				return x.originalListIndex.CompareTo(y.originalListIndex);
			if (xPerfAffordable && !yPerfAffordable)
				return -1;
			if (!xPerfAffordable && yPerfAffordable)
				return 1;
			return 0;
		});

		//Post sorting, reorder the slots to match.
		for (int i = 0; i < m_pickItems.Count; i++)
        {
            PickaxeStoreScrollView.PickaxeStoreRow pick = m_pickItems[i];
			UIPickaxeStoreRow slot = m_pickToWidgetDict[pick];
			// Sibling order controls the layout group's order on screen, so setting it to i makes
			// the widgets match the sorted list.
			slot.transform.SetSiblingIndex(i);
		}

        //update Each Slot
        bool itemsShowing = false;
        // Iterates the dictionary rather than the sorted list because order does not matter here;
        // itemsShowing turns true as soon as any row is not skipped.
        foreach (PickaxeStoreScrollView.PickaxeStoreRow item in m_pickToWidgetDict.Keys)
        {
			UIPickaxeStoreRow storeSlot = m_pickToWidgetDict[item];
			storeSlot.UpdateView();
            if (!item.skipped)
                itemsShowing = true;
        }

        // If there are no rows, or every row is skipped, itemsShowing stays false and the empty
        // text is shown.
        emptyTextLoc.gameObject.SetActive(!itemsShowing);
        if (!itemsShowing)
            emptyTextLoc.SetTerm(GetEmptyTextTerm());
    }

    /// <summary>
    /// Checks conditions in priority order (biome, store, normal chest) and returns the first unmet
    /// one; if all are met, returns the all-unlocked term.
    /// </summary>
    public string GetEmptyTextTerm()
    {
        // The biome hint applies only while TheEnd is still locked and some biome pickaxe
        // remains locked.
        if (!PickaxeController.AllBiomePickaxesUnlocked() &&
            (!GameData.biomesUnlocked[(int)Biomes.TheEnd]))
            return emptyNeedBiome;

        if (!PickaxeController.AllStorePickaxesUnlocked())
            return emptyNeedSpecial;

        if (!PickaxeController.AllNormalChestPickaxesUnlocked())
            return emptyNeedChest;

        return emptyAllUnlocked;
	}
}
