/// <summary>
/// Kinds of 3D mobs.
/// </summary>
public enum MobType
{
  Asteroid,
  Discovery,
  Leaf
}
