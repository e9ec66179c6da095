/// <summary>
/// Two pickaxe powers; OnFire is zero and so the default.
/// </summary>
public enum PickaxePowers
{
  OnFire,
  PPSMultiplier
}
