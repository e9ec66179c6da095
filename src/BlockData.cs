/*
 * Defines an editor-created asset that describes one block type: its icon and material, biome,
 * chest, rarity and seasonal flags, sort rank, furnace recipe and prestige dusting. Odin inspector
 * attributes link the fields to each other. The seasons list and the recipe fields can be edited
 * only when their flags are set. ValidationCheck drives an error box that appears when it returns
 * true. FurnaceConvertDuration applies a global balance scalar each time it is read.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

[CreateAssetMenu(menuName = "PickCrafter/BlockData")]
public class BlockData : ScriptableObject
{
    public BlockIndex BlockType;
    [InlineButton("GenerateMaterial")]
    public Sprite Icon;
    public Material IconMaterial;

    [Space(5)]
    public Biomes BiomeAffinity;
    [Space(5)]
    public bool DropsInChest;
    public bool isRareBlock;
    [Space(5)]
    public bool IsSeasonal;
    /// <summary>
    /// The seasons list can be edited only while IsSeasonal is ticked; it still serializes when the
    /// flag is off.
    /// </summary>
    [EnableIf("IsSeasonal")]
    public List<SpecialEvent> Seasons = new List<SpecialEvent>();
    [Space(5)]
    public int OrderRank;
    public bool isSpecialBlock;

    [DisableIf("isSpecialBlock")]
    public bool isMythicalBlock;

    [Space(10)]
    public bool HasRecipe;
    [EnableIf("HasRecipe")]
    public List<FurnaceRecipeComponent> FurnaceRecipe;
    [EnableIf("HasRecipe")]
    [SerializeField]
    private int _furnaceConvertDuration;

    [Space(10)]
    public bool DustedOnPrestige;

    /// <summary>
    /// Both ShowIf and InfoBox call ValidationCheck, so drawing the inspector runs the check and
    /// rewrites this field.
    /// </summary>
    [Space(10)]
    [Title("Validation Error!", null, TitleAlignments.Centered), InfoBox("$ValidationError", InfoMessageType.Error, "ValidationCheck"), ShowIf("ValidationCheck")]
    public string ValidationError;

    /// <summary>
    /// Shown read-only in the inspector for seasonal blocks and never saved with the asset.
    /// </summary>
    [NonSerialized]
    [ShowIf("IsSeasonal"), ReadOnly, ShowInInspector]
    private readonly string SeasonalNote = "Note: Seasonals will never dust during their season";
    
    
    
    
    
    
    
    
    /// <summary>
    /// Reads the global scalar on every access. When it is not exactly 1, the stored value is
    /// multiplied and floored: 90 × 0.75 = 67.5 becomes 67.
    /// </summary>
    public int FurnaceConvertDuration
    {
        get
        {
            if (GameBalance.gameBalance.FurnaceTimerScalar != 1)
            {
                return Mathf.FloorToInt(_furnaceConvertDuration * GameBalance.gameBalance.FurnaceTimerScalar);
            }
            else
            {
                return _furnaceConvertDuration;
            }
        }
    }

    
    
    
    
    
    
    
    
    /// <summary>
    /// Reports only the first failure, checked in this order: icon, material, then special and
    /// mythical both set. Returning true shows the error box, and passing clears the message to
    /// null so the box hides.
    /// </summary>
    public bool ValidationCheck()
    {
        if (this.Icon == null)
        {
            this.ValidationError = "Icon is null -- Link an icon (Sprite)";
            return true;
        }
        else if (this.IconMaterial == null)
        {
            this.ValidationError = " Material is null -- Click 'Generate Material' button above at Icon";
            return true;
        }

        if (isSpecialBlock && isMythicalBlock)
        {
            ValidationError = "BlockData Error - Cannot be Special & Mythical: " + this.BlockType.ToString();
            return true;
        }


        if (!string.IsNullOrEmpty(this.ValidationError))
        {
        }

        this.ValidationError = null;
        return false;
    }

    
    
    
    
    
    
    
    
    private void GenerateMaterial()
    {
    }
}
