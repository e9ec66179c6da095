/*
 * Rolls the common wheel reward: 50 of one non-rare block picked uniformly from the current
 * biome's block table in the global balance definitions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonSliceController : PieSliceAwardCategory
{
    public override void RollReward()
    {
        List<BlockIndex> blocksInBiome = BlockLevelManager.GetValidBlocksThatCanAppearInABiome();

        var BiomeDef = GameBalance.gameBalance.BiomeDef;

        Dictionary<BlockIndex, Block> biomeBlockList = BiomeDef[BiomeController.CurrentBiome.getBiomeType()];

        // Candidates come from the biome's dictionary keys, and rare blocks are then removed.
        List<BlockIndex> normalBlockList = new List<BlockIndex>(biomeBlockList.Keys);
        normalBlockList.RemoveAll(x => BlockLevelManager.IsBlockRare(x));

        // Random.value can return exactly 1, which gives index == Count. The check below moves
        // that case back to the last entry. With 4 blocks, a value of 0.6 gives floor(2.4) = 2.
        int index = Mathf.FloorToInt(UnityEngine.Random.value * normalBlockList.Count);

        if (index == normalBlockList.Count)
        {
            index--;
        }

        LastRolledReward = new PieSliceAward();

        LastRolledReward.blockType = normalBlockList[index];
        LastRolledReward.blockQuantity = 50;
        LastRolledReward.awardType = PieSliceAward.PieSliceAwardType.Block;
    }
}
