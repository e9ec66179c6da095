/// <summary>
/// Three mob animation kinds; FromSides is zero, the default value.
/// </summary>
public enum MobAnimationType
{
  FromSides,
  FlyBy,
  DefinedAnimation
}
