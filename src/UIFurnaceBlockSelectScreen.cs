/*
 * Builds a furnace block-picker screen out of pooled biome group widgets: on Show it spawns one
 * group per Biomes value, then a special-blocks group, an optional mythicals group and a seasonal
 * group. It decides which groups are visible from unlock state and the active block inventory, and
 * restores each group's remembered expanded state from the static biomeTabExpanded array.
 * Per-biome groups are indexed in m_widgets, while every group, extra ones included, lives in
 * m_widgetList, which activation and cleanup walk. A frame after showing or regaining focus, the
 * group for the current biome is expanded and scrolled into view. Hide and OnBack release every
 * group to the pool and empty both collections, so the next Show rebuilds everything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class UIFurnaceBlockSelectScreen : UIScreenManager.UIScreen
{

    /// <summary>
    /// When true, a biome group is shown if any affiliated block has a furnace recipe, and the
    /// inventory check tied to showInventoryBlocks is switched off.
    /// </summary>
    public bool showRecipeBlocks = true;
    /// <summary>
    /// Only consulted when showRecipeBlocks is false; then a biome group is shown if the inventory
    /// holds at least one of its affiliated blocks.
    /// </summary>
    public bool showInventoryBlocks = false;
    /// <summary>
    /// When false, Show spawns no mythicals group at all, and slot Length - 2 of biomeTabExpanded
    /// goes unused.
    /// </summary>
    public bool showMythicals = true;
	/// <summary>
	/// Lets locked biomes go through the visibility scan instead of staying hidden.
	/// </summary>
	public bool showLockedBiomes = false;
    public bool showBlocksWithoutQuantity = true;
    /// <summary>
    /// Inverted into allowForCollapse and applied only to the per-biome groups, not to the three
    /// extra groups.
    /// </summary>
    public bool disableRowCollapse =false;
    public bool showBlocksWithoutRecipe = false;




    /// <summary>
    /// Expanded state per group, shared by all instances and kept across shows: one slot per Biomes
    /// value, then the special, mythical and seasonal groups in the last three slots. Nothing in
    /// this class sets an entry to true.
    /// </summary>
    public static bool[] biomeTabExpanded;

    public GameObject biomePrototype;
    public LayoutGroup layout;
    public ScrollViewTween tweenToTarget;

    /// <summary>
    /// Holds only the per-biome groups, keyed by biome, for the lookups in OpenTargetBiome and
    /// FindAndSetupForClay.
    /// </summary>
    private Dictionary<Biomes, UIBlockBiomeGroup> m_widgets = new Dictionary<Biomes, UIBlockBiomeGroup>();
    /// <summary>
    /// Every spawned group, including the extra ones; this is the list that the activation loop in
    /// Show and _Cleanup iterate.
    /// </summary>
    public List<UIBlockBiomeGroup> m_widgetList = new List<UIBlockBiomeGroup>();

    Transform targetBiomeTransform;
    static UIFurnaceBlockSelectScreen()
    {
        // Sized to the Biomes count plus three; with 10 biomes, slots 0-9 are biomes and slots 10,
        // 11 and 12 are the special, mythical and seasonal groups.
        biomeTabExpanded =
            new bool[System.Enum.GetValues(typeof(Biomes)).Length + 3];
        for(int k = 0; k < biomeTabExpanded.Length; ++k)
        {
            biomeTabExpanded[k] = false;
        }
    }



    public override void Show()
    {
        base.Show();

        int biomeCount = System.Enum.GetValues(typeof(Biomes)).Length,i;
        
        // Registers the pool that every group below is spawned from and that _Cleanup releases
        // them back to.
        M8.PoolController.CreatePool("FurnaceBiome").AddType(
            this.biomePrototype.transform, biomeCount, biomeCount);


        UIBlockBiomeGroup widget;
        Transform biomeTrans;
        //create biome widgets
		var activeInventory = GameData.activeBlockInventory;
        for (i = 0; i < biomeCount; i++)
        {
            biomeTrans = M8.PoolController.Spawn(
                "FurnaceBiome",
                this.biomePrototype.name,
                this.biomePrototype.name,
                this.layout.transform
            );
            widget = biomeTrans.GetComponent<UIBlockBiomeGroup>();
			widget.showSpecialBlocks = false;
            widget.showSeasonalBlocks = false;
			widget.showMythicalBlocks = false;
            widget.showOutOfSeasonBlocks = true;
            widget.showBlocksWithoutRecipe = showBlocksWithoutRecipe;
            widget.showBlocksWithoutQuantity = showBlocksWithoutQuantity;
            widget.allowForCollapse = !disableRowCollapse;

            // The loop index is cast to Biomes, so enum values must run from 0 to count-1; the
            // same index is used for GameData.biomesUnlocked and biomeTabExpanded.
            widget.targetBiome = (Biomes)i;

            widget.UpdateView();

            // act decides visibility; it stays false for a locked, non-special biome unless
            // showLockedBiomes is set.
            bool act = false;
			bool isSpecialV2 = BiomeController.IsBiomeSpecialNonCannon((Biomes)i);

			if(GameData.biomesUnlocked[i] || isSpecialV2 || showLockedBiomes)
            {
				List<BlockIndex> blockSet = BiomeController.Instance.GetBlockAffiliationsForBiome(widget.targetBiome);
				for (int k = 0; k < blockSet.Count; ++k)
                {
                    // Blocks whose index falls outside the inventory array are skipped, so the
                    // inventory lookups below cannot go out of range.
                    if ((int)blockSet[k] >= activeInventory.Length)
                    {
                        continue;
                    }

                    if (showRecipeBlocks)
                    {

                        bool showRecipeBlocks_ = BlockLevelManager.BlockDataDict[blockSet[k]].HasRecipe;

                        if (showRecipeBlocks_)
                        {
							
							// Special non-cannon biomes need more than a recipe: the group appears
							// only if the inventory holds at least one ingredient of some
							// affiliated block's recipe. The inner break leaves only the recipe
							// loop, so the block scan continues, but act stays true.
							if(isSpecialV2)
							{
								var recipe = BlockLevelManager.BlockDataDict[blockSet[k]].FurnaceRecipe;
								for (int j = 0; j < recipe.Count; ++j)
								{
									if (activeInventory[(int)recipe[j].block] > 0)
									{
										act = true;
										break;
									}
								}
							}
							else
							{
								// Ordinary biomes show as soon as one affiliated block has a
								// recipe, and this break ends the block scan.
								act = true;
								break;
							}
                        }
                    }
                    
                    if (showInventoryBlocks && !showRecipeBlocks)
                    {

                        bool showInventoryBlock_ = activeInventory[(int)blockSet[k]] > 0;

                        if (showInventoryBlock_)
                        {
                            act = true;
                            break;
                        }

                    }

                }

            }
            
            if (biomeTrans.gameObject.activeSelf != act)
            {
                biomeTrans.gameObject.SetActive(act);
            }

            if (biomeTabExpanded[i])
            {
                widget.ToggleView(true, true);
            }

            Biomes biome = (Biomes)i;
            // Dictionary.Add would throw on a duplicate key; the list is appended only alongside
            // the dictionary, so both stay in step.
            if (!m_widgets.ContainsKey(biome))
            {
                this.m_widgets.Add(biome, widget);
                this.m_widgetList.Add(widget);
            }

        }
        // add additional widget for special blocks

        biomeTrans = M8.PoolController.Spawn(
            "FurnaceBiome",
            this.biomePrototype.name,
            this.biomePrototype.name,
            this.layout.transform
            );

        widget = biomeTrans.GetComponent<UIBlockBiomeGroup>();

        // The special-blocks group takes its contents from SpawnChildren and is shown only if
        // CheckPossibleChildren reports true.
        widget.showSpecialBlocks = true;
        widget.showMythicalBlocks = false;
        widget.showSeasonalBlocks = false;
        widget.showOutOfSeasonBlocks = false;
        widget.showBlocksWithoutRecipe = showBlocksWithoutRecipe;
        widget.showBlocksWithoutQuantity = showBlocksWithoutQuantity;

        // Keeps each extra group below the per-biome groups in the layout.
        widget.transform.SetAsLastSibling();
        widget.SpawnChildren();
        widget.UpdateView();

        biomeTrans.gameObject.SetActive(widget.CheckPossibleChildren());

        this.m_widgetList.Add(widget);

        // Length - 3 is the special group's slot.
        if (biomeTabExpanded[biomeTabExpanded.Length - 3])
        {
            widget.ToggleView(true, true);
        }

        //////////////////////// Next add widget for mythicals
        if (this.showMythicals)
        {
            bool act = false;
            // Mythicals count as available if any mythical block is owned or any ingredient of its
            // furnace recipe is owned; owning a single ingredient of one mythical recipe is
            // enough.
            for (i = 0; i < BiomeController.MythicalBlocks.Count; ++i)
            {
                BlockIndex ind = BiomeController.MythicalBlocks[i];

				if (activeInventory[(int)ind] > 0)
                {
                    act = true;
                    break;
                }

                var recipe = BlockLevelManager.BlockDataDict[ind].FurnaceRecipe;

                for(int k = 0; k < recipe.Count; ++k)
                {
                    BlockIndex block = recipe[k].block;

					if (activeInventory[(int)block] > 0)
                    {
                        act = true;
                        break;
                    }
                }
            }


            biomeTrans = M8.PoolController.Spawn(
           "FurnaceBiome",
           this.biomePrototype.name,
            this.biomePrototype.name,
            this.layout.transform
           );

            widget = biomeTrans.GetComponent<UIBlockBiomeGroup>();
            widget.showSeasonalBlocks = false;
            widget.showSpecialBlocks = false;
            widget.showMythicalBlocks = true;
            widget.showBlocksWithoutRecipe = showBlocksWithoutRecipe;
            widget.showBlocksWithoutQuantity = showBlocksWithoutQuantity;

            widget.transform.SetAsLastSibling();
            widget.SpawnChildren();
            widget.UpdateView();

            // Visible only with both children to list and an owned mythical block or ingredient.
            biomeTrans.gameObject.SetActive(widget.CheckPossibleChildren() && act);

            this.m_widgetList.Add(widget);

            if (biomeTabExpanded[biomeTabExpanded.Length - 2])
            {
                widget.ToggleView(true, true);
            }
        }

        //////////////////////// Next add widget for seasonals
        biomeTrans = M8.PoolController.Spawn(
            "FurnaceBiome",
            this.biomePrototype.name,
            this.biomePrototype.name,
            this.layout.transform
            );

        widget = biomeTrans.GetComponent<UIBlockBiomeGroup>();


        widget.showSeasonalBlocks = true;
        widget.showOutOfSeasonBlocks = false;
        widget.showMythicalBlocks = false;
        widget.showSpecialBlocks = false;
        widget.showBlocksWithoutRecipe = showBlocksWithoutRecipe;
        widget.showBlocksWithoutQuantity = showBlocksWithoutQuantity;

        widget.transform.SetAsLastSibling();
        widget.SpawnChildren();
        widget.UpdateView();

        // Hidden whenever no season is active, whatever its children.
        biomeTrans.gameObject.SetActive(GameData.ACTIVE_SEASON != SpecialEvent.None && widget.CheckPossibleChildren());

        this.m_widgetList.Add(widget);

        // An active season forces the seasonal group open, even if its saved state is collapsed.
        if (biomeTabExpanded[biomeTabExpanded.Length - 1] || GameData.ACTIVE_SEASON != SpecialEvent.None)
        {
            widget.ToggleView(true, true);
        }



        // caching the blocks
        for (i = 0; i < m_widgetList.Count; ++i)
        {
            // Runs only after every group is configured and its visibility is set.
            m_widgetList[i].OnActivate();
        }

        // Deferred one frame so the newly spawned groups are in the layout before the current
        // biome is located and scrolled to.
        StartCoroutine(CoroutineUtility.SimpleWaitFrame(OpenTargetBiome));
    }

    public override void OnRegainActive()
    {
        base.OnRegainActive();

        StartCoroutine(CoroutineUtility.SimpleWaitFrame(OpenTargetBiome));
    }

    void OpenTargetBiome()
    {
        // Only per-biome groups are in m_widgets, so nothing happens if the current biome's
        // location has no group.
        if (this.m_widgets.ContainsKey(BiomeController.CurrentBiome.biomeLocation))
        {
            var widget = this.m_widgets[BiomeController.CurrentBiome.biomeLocation];
            targetBiomeTransform = widget.transform;

            if (targetBiomeTransform != null)
            {
                StartCoroutine(this.TweenToBiome(widget));
            }
        }
    }

    System.Collections.IEnumerator TweenToBiome(UIBlockBiomeGroup biome)
    {
        // Waiting for end of frame before expanding and again before scrolling lets the layout
        // take in the expansion, so the scroll aims at the group's updated position.
        yield return new WaitForEndOfFrame();

        biome.ExpandView(false);

        yield return new WaitForEndOfFrame();

        biome.OnActivate();

        this.tweenToTarget.ScrollToScrollviewChild(biome.transform as RectTransform);
    }

    public RectTransform FindAndSetupForClay()
    {
        // The dictionary indexer throws KeyNotFoundException when m_widgets has no Plain entry, as
        // before Show or after _Cleanup. Unlike TweenToBiome, this expands and scrolls in the same
        // frame.
        UIBlockBiomeGroup widget = this.m_widgets[Biomes.Plain];

        widget.ExpandView(false);
        widget.OnActivate();

        this.tweenToTarget.ScrollToScrollviewChild(widget.transform as RectTransform);

        // Returns the image rect of the first child whose selected block is Clay, or null if the
        // Plain group lists none.
        for (int i = 0; i < widget.m_children.Count; i++)
        {
            if (widget.m_children[i].selectedBlock == BlockIndex.Clay)
            {
                return widget.m_children[i].blockImage.GetComponent<RectTransform>();
            }
        }
        return null;
    }


    public override void Hide()
    {
        // Releases the pooled groups before the screen removes itself; base.Hide is not called
        // here.
        this._Cleanup();
        this.RemoveSelf();
    }

    public override void OnBack()
    {
        // Cleanup comes before base.OnBack, so the groups are back in the pool before the base
        // handling runs.
        this._Cleanup();
        base.OnBack();

        this.RemoveSelf();
    }

    void _Cleanup()
    {
        for (int i = 0; i < m_widgetList.Count; ++i)
        {
            // Each group is collapsed, emptied of children and deactivated before its transform
            // returns to the pool.
            m_widgetList[i].ContractView(false);
            m_widgetList[i].ReleaseChildren();
            m_widgetList[i].OnDeactivate();
            M8.PoolController.ReleaseAuto(m_widgetList[i].transform);
        }

        // Clearing both collections lets the next Show register new groups instead of keeping
        // entries for objects already released to the pool.
        this.m_widgets.Clear();
        this.m_widgetList.Clear();
    }
}
