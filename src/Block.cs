using System;

/// <summary>
/// One entry of a biome's block table (GameBalance.BiomeDef): which block, how often it comes
/// (BlockBaseWeight, plus BlockBaseLuckWeight for each point of luck) and how many hit points it
/// has before scaling.
/// </summary>
[Serializable]
public class Block
{
    public BlockIndex BlockType;
    public int BlockBaseWeight;
    public int BlockBaseLuckWeight;
    public int BlockBaseHealth;

    /// <summary>
    /// The weight this block is rolled with at the given luck; luck only ever adds weight, so rare
    /// blocks (high luck weight) gain the most.
    /// </summary>
    public double GetWeight(double luck)
    {
        return BlockBaseWeight + BlockBaseLuckWeight * Math.Max(0d, luck);
    }
}
