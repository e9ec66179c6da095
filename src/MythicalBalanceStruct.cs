/// <summary>
/// Holds a block cost type, its integer amount, and a prestige percentage.
/// </summary>
public struct MythicalBalanceStruct
{
  public BlockIndex BlockCostType;
  public int BlockCost;
  public double PPSPercentPrestige;
}
