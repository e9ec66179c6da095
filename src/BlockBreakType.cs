/// <summary>
/// How a block breaks (set on each block resource).
/// </summary>
public enum BlockBreakType
{
}
