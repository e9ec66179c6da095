/// <summary>
/// Boost levels; None is zero, so x2 has value 1, not 2.
/// </summary>
public enum FurnaceBoostLevel
{
    None, x2, x3, x4, x8, x10
}
