/// <summary>
/// Only member is EggBundle, which is also the default value.
/// </summary>
public enum SeasonalSpecial
{
  EggBundle
}
