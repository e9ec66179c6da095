/// <summary>
/// Single member, so every named RareKey value is Asteroid.
/// </summary>
public enum RareKey
{
  Asteroid
}
