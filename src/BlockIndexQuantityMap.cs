using System;

/// <summary>
/// One block and how many of it, as a mob's award list holds them.
/// </summary>
[Serializable]
public class BlockIndexQuantityMap
{
    public BlockIndex BlockIndex;
    public int Quantity;
}
