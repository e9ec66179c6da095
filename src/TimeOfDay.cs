/// <summary>
/// Day or night in a biome with a day/night cycle.
/// </summary>
public enum TimeOfDay
{
  Day,
  Night
}
