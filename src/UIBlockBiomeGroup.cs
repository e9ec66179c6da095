using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A collapsible group of block buttons in the furnace and snowmon block pickers: the blocks of
/// targetBiome, or (with the show* flags) the special, mythical or seasonal blocks, filtered by
/// recipe and quantity. Choosing a block (OnBlockSelected) starts the furnace on it, or in the
/// snowmon picker adds it to GameData.snowmonBlockList.
/// </summary>
public class UIBlockBiomeGroup : MonoBehaviour
{
    /// <summary>One block button: a copy of blockPrototype under childRoot.</summary>
    public class BlockButton
    {
        public BlockIndex selectedBlock;
        public Image blockImage;
        public TextMeshProUGUI countText;
        public GameObject gameObject;
    }

    public Biomes targetBiome;
    public bool showSpecialBlocks;
    public bool showSeasonalBlocks;
    public bool showMythicalBlocks;
    public bool showOutOfSeasonBlocks;
    public bool showBlocksWithoutRecipe;
    public bool showBlocksWithoutQuantity = true;
    public bool allowForCollapse = true;

    public TextMeshProUGUI titleText;
    public Transform childRoot;
    public GameObject blockPrototype;

    public List<BlockButton> m_children = new List<BlockButton>();

    private bool m_expanded;

    public void OnActivate()
    {
        if (m_children.Count == 0)
        {
            SpawnChildren();
        }
        UpdateView();
    }

    public void OnDeactivate()
    {
    }

    public void UpdateView()
    {
        titleText.text = GetTitle();
        int[] inventory = GameData.activeBlockInventory;
        foreach (BlockButton child in m_children)
        {
            child.countText.text = inventory[(int)child.selectedBlock].ToString();
        }
        childRoot.gameObject.SetActive(m_expanded);
    }

    string GetTitle()
    {
        if (showSpecialBlocks) return I2.Loc.ScriptLocalization.Get("FURNACE/SPECIAL_BLOCKS");
        if (showMythicalBlocks) return I2.Loc.ScriptLocalization.Get("FURNACE/MYTHICAL_BLOCKS");
        if (showSeasonalBlocks) return Localizer.GetLocalString(GameData.ACTIVE_SEASON);
        return Localizer.GetLocalString(targetBiome);
    }

    public void ToggleView(bool expand, bool instant)
    {
        if (expand)
            ExpandView(instant);
        else
            ContractView(instant);
    }

    public void ExpandView(bool instant)
    {
        if (m_children.Count == 0)
        {
            SpawnChildren();
        }
        SetExpanded(true);
    }

    /// <summary>Collapses the group, where the picker lets groups collapse.</summary>
    public void ContractView(bool instant)
    {
        if (allowForCollapse)
        {
            SetExpanded(false);
        }
    }

    /// <summary>What the group's header does: opens or closes it; the picker remembers it.</summary>
    public void OnHeaderClick()
    {
        ToggleView(!m_expanded, false);
        UIFurnaceBlockSelectScreen.biomeTabExpanded[TabIndex()] = m_expanded;
    }

    void SetExpanded(bool expanded)
    {
        m_expanded = expanded;
        UpdateView();
    }

    // The picker's remembered open tabs: one per biome, then special, mythical, seasonal.
    int TabIndex()
    {
        int length = UIFurnaceBlockSelectScreen.biomeTabExpanded.Length;
        if (showSpecialBlocks) return length - 3;
        if (showMythicalBlocks) return length - 2;
        if (showSeasonalBlocks) return length - 1;
        return (int)targetBiome;
    }

    public void SpawnChildren()
    {
        ReleaseChildren();
        blockPrototype.SetActive(false);
        foreach (BlockIndex block in GetBlocks())
        {
            GameObject go = Instantiate(blockPrototype, childRoot, false);
            go.name = block.ToString();
            go.SetActive(true);
            BlockButton child = new BlockButton
            {
                selectedBlock = block,
                gameObject = go,
                blockImage = go.GetComponent<Image>() ?? go.AddComponent<Image>(),
                countText = go.GetComponentInChildren<TextMeshProUGUI>(true)
            };
            if (child.countText == null)
            {
                GameObject count = new GameObject("Count");
                count.transform.SetParent(go.transform, false);
                child.countText = count.AddComponent<TextMeshProUGUI>();
            }
            child.blockImage.sprite = BlockLevelManager.BlockDataDict[block].Icon;
            m_children.Add(child);
        }
        UpdateView();
    }

    public void ReleaseChildren()
    {
        foreach (BlockButton child in m_children)
        {
            Destroy(child.gameObject);
        }
        m_children.Clear();
    }

    public bool CheckPossibleChildren()
    {
        return GetBlocks().Count > 0;
    }

    List<BlockIndex> GetBlocks()
    {
        List<BlockIndex> source;
        if (showSpecialBlocks)
            source = BiomeController.SpecialBlocks;
        else if (showMythicalBlocks)
            source = BiomeController.MythicalBlocks;
        else if (showSeasonalBlocks)
            source = BiomeController.SeasonalBlocks;
        else
            source = BiomeController.Instance.GetBlockAffiliationsForBiome(targetBiome);

        bool ownGroup = !showSpecialBlocks && !showMythicalBlocks && !showSeasonalBlocks;
        List<BlockIndex> blocks = new List<BlockIndex>();
        foreach (BlockIndex block in source)
        {
            BlockData data;
            if (!BlockLevelManager.BlockDataDict.TryGetValue(block, out data))
                continue;
            // A biome's group leaves the special and mythical blocks to their own groups.
            if (ownGroup && (data.isMythicalBlock || (data.isSpecialBlock && !data.IsSeasonal)))
                continue;
            if (data.IsSeasonal && !showOutOfSeasonBlocks && !data.Seasons.Contains(GameData.ACTIVE_SEASON))
                continue;
            if (!showBlocksWithoutRecipe && !data.HasRecipe)
                continue;
            if (!showBlocksWithoutQuantity && GameData.activeBlockInventory[(int)block] <= 0)
                continue;
            blocks.Add(block);
        }
        return blocks;
    }

    /// <summary>
    /// A block button pressed: in the snowmon picker the block becomes the snowmon's next part;
    /// in the furnace the block starts converting and the picker closes (refused: an error sound).
    /// </summary>
    public void OnBlockSelected(BlockIndex block)
    {
        UIFurnaceBlockSelectScreen screen = null;
        for (Transform t = transform; t != null && screen == null; t = t.parent)
        {
            screen = t.GetComponent<UIFurnaceBlockSelectScreen>();
        }

        if (screen is SnowmonBlockSelect)
        {
            if (GameData.snowmonBlockList.Count < 3)
            {
                GameData.snowmonBlockList.Add(block);
            }
            return;
        }

        if (FurnaceController.Instance != null && FurnaceController.Instance.StartConversion(block))
        {
            AudioManager.Play(ResourceManager.AudioLabel.ItemToInventory);
            if (screen != null)
            {
                screen.OnBack();
            }
        }
        else
        {
            AudioManager.Play(ResourceManager.AudioLabel.GenericError);
        }
    }
}
