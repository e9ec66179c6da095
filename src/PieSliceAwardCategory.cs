/*
 * Base asset for one category of wheel slice. Expected call order: RollReward fills
 * LastRolledReward, DrawReward shows it on a UI element and stores that element, and AwardReward
 * grants it and animates from the stored element. AwardReward therefore needs DrawReward to have
 * run first. Subclasses override RollReward and may use GetRandomWeightedIndex with the weights
 * array. The nested PieSliceAward struct carries the result, and its awardType decides which of
 * its fields matter.
 */
using UnityEngine;
using System;

[CreateAssetMenuAttribute(menuName = "PickCrafter/PieSliceAwardCategory")]
public class PieSliceAwardCategory : ScriptableObject
{
    protected PieSliceAward LastRolledReward;
    protected GameObject AssociatedUIElem;

    public Color sliceColor = new Color(255, 255, 255, 255);

    public float[] weights;

    /// <summary>
    /// Before any roll the struct is default, and its awardType is Block, the first enum member, so
    /// this prints the default block with " x0".
    /// </summary>
    public override string ToString()
    {
        return LastRolledReward.ToString();
    }

    /// <summary>
    /// Value type: each RollReward assigns a fresh instance, so fields from an earlier roll never
    /// carry over.
    /// </summary>
    public struct PieSliceAward
    {
        public enum PieSliceAwardType
        {
            Block,
            PPSCompanion,
            SeasonalItem,
            ChestTreasure,
            SeasonalTreasure,
            Pickaxe,
            Egg,
            Artifact,
            Ability,
            Runic,
            Chest
        }

        public BlockIndex blockType;
        public int blockQuantity;

        public Struts.PPSCompanion genPPScompanion;
        public SeasonalItem genSeasonalItem;
        public Struts.ChestTreasure genChestTreasure;
        public SeasonalTreasure genSeasonalTreasure;
        public Pickaxe genPickaxe;
        public bool genEgg;
        public ArtifactData genArtifacts;
        public AbilityType generatedAbilities;
        public int abilityQuantity;
        public int runicDrop;
        public ChestSize chest;

        public PieSliceAwardType awardType;

        /// <summary>
        /// Formats only the fields that belong to awardType. For example, Block with quantity 50
        /// prints the block name followed by " x50", and Ability prints its type and quantity the
        /// same way.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            switch (awardType)
            {
                case PieSliceAwardType.Block:
                    s += blockType.ToString() + " x" + blockQuantity.ToString();
                    break;
                case PieSliceAwardType.PPSCompanion:
                    s += genPPScompanion.ToString();
                    break;
                case PieSliceAwardType.SeasonalItem:
                    s += genSeasonalItem.ToString();
                    break;
                case PieSliceAwardType.ChestTreasure:
                    s += genChestTreasure.ToString();
                    break;
                case PieSliceAwardType.SeasonalTreasure:
                    s += genSeasonalTreasure.ToString();
                    break;
                case PieSliceAwardType.Pickaxe:
                    s += genPickaxe.ToString();
                    break;
                case PieSliceAwardType.Egg:
                    s += genEgg.ToString();
                    break;
                case PieSliceAwardType.Artifact:
                    s += genArtifacts.ToString();
                    break;
                case PieSliceAwardType.Ability:
                    s += generatedAbilities.ToString() + " x" + abilityQuantity.ToString();
                    break;
                case PieSliceAwardType.Runic:
                    s += runicDrop.ToString();
                    break;
                case PieSliceAwardType.Chest:
                    s += chest.ToString();
                    break;
            }

            return s;

        }
    }

    /// <summary>
    /// Fallback roll for categories that do not override it: 20 Wood blocks.
    /// </summary>
    public virtual void RollReward()
    {
        LastRolledReward = new PieSliceAward();
        LastRolledReward.blockType = BlockIndex.Wood;
        LastRolledReward.blockQuantity = 20;
        LastRolledReward.awardType = PieSliceAward.PieSliceAwardType.Block;
    }

    /// <summary>
    /// Stores obj for AwardReward, resets the image tint, then picks a sprite by award type. Block
    /// and Ability also write the quantity text when the text component exists. Pickaxe and Chest
    /// set only the sprite, and any other type leaves the image's previous sprite in place.
    /// </summary>
    public void DrawReward(GameObject obj)
    {
        this.AssociatedUIElem = obj;

        UIPieSliceRewardItem popWheelElem = obj.GetComponent<UIPieSliceRewardItem>();
        UnityEngine.UI.Image img = popWheelElem.img;

        img.color = new Color(255, 255, 255, 255);
        TMPro.TextMeshProUGUI text = popWheelElem.text;

        switch (LastRolledReward.awardType)
        {
            case PieSliceAward.PieSliceAwardType.Block:
                // Looks the icon up in the block data dictionary, so that dictionary must already
                // contain the rolled block.
                img.sprite = BlockLevelManager.BlockDataDict[LastRolledReward.blockType].Icon;             
                if(text)
                    text.SetText("x" + LastRolledReward.blockQuantity);
                break;

            case PieSliceAward.PieSliceAwardType.Ability:
                Ability ability = AbilityController.AbilityCollection[LastRolledReward.generatedAbilities];

                if(text)
                    text.SetText("x" + LastRolledReward.abilityQuantity);

                // Prefers the ability's default icon and falls back to AbilityIcon when it is
                // null.
                if (ability.DefaultAbilityIcon != null)
                {
                    img.sprite = ability.DefaultAbilityIcon;
                }
                else
                {
                    img.sprite = ability.AbilityIcon;
                }
                break;
            case PieSliceAward.PieSliceAwardType.Pickaxe:
                img.sprite = PickaxeController.GetPickaxeSprite(LastRolledReward.genPickaxe, false, true);
                break;
            case PieSliceAward.PieSliceAwardType.Chest:
                ChestDisplayData chest = ChestController.instance.GetDisplayDataForSize(LastRolledReward.chest);
                img.sprite = chest.sprite;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Grants the reward through GameData first, then plays a visual. Blocks play the mob
    /// controller's drop animation at the origin. Other non-chest rewards fly the sprite set by
    /// DrawReward from the slice into the inventory pop canvas. Chests get no animation here.
    /// </summary>
    public void AwardReward()
    {
        GameData.handleReward(LastRolledReward);

        UIPieSliceRewardItem popWheelElem = AssociatedUIElem.GetComponent<UIPieSliceRewardItem>();
        UnityEngine.UI.Image img = popWheelElem.img;

        RectTransform rT = AssociatedUIElem.GetComponent<RectTransform>();

        if(LastRolledReward.awardType != PieSliceAward.PieSliceAwardType.Chest)
        {
            switch(LastRolledReward.awardType)
            {
                case PieSliceAward.PieSliceAwardType.Block:
                    MobControllerNew.BlockDropAnimation(LastRolledReward.blockType, LastRolledReward.blockQuantity, Vector3.zero);
                    break;
                default:
                    // Builds the start rect from the slice's world position and its rect size.
                    var rect = new Rect(rT.position.x, rT.position.y, rT.rect.width, rT.rect.height);
                    ResourceManager.inventoryPop.TweenIntoPopCanvas(img.sprite, rect, 0.8f, 0f, LeanTweenType.easeInSine, true, 2);
                    break;
            }
        }
    }

    /// <summary>
    /// Draws a value in [0, total) and walks the weights, subtracting each until the value falls
    /// below one. With weights {1, 3}, total 4, a draw of 2.5 skips index 0 (2.5 ≥ 1, leaving 1.5)
    /// and returns 1. The value never drops below zero, so a zero weight is never chosen.
    /// </summary>
    protected int GetRandomWeightedIndex(float[] _weights)
    {
        float totalWeight = 0;
        foreach(float weight in _weights)
        {
            totalWeight += weight;
        }

        var randomVal = UnityEngine.Random.value * totalWeight;

        for (int i = 0; i < _weights.Length; i++)
        {
            if(randomVal < _weights[i])
                return i;

            randomVal -= _weights[i];
        }

        // Reached when Random.value is exactly 1 or all weights are zero; the last index is
        // returned.
        return _weights.Length - 1;
    }
}
