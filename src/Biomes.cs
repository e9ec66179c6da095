/// <summary>
/// Biome ids; biomesUnlocked is indexed by this value and code compares biomes with < and >=, so
/// the order is the order of progress. Order of BiomeController.BiomeCollection and
/// GameBalance.BiomeDef.
/// </summary>
public enum Biomes
{
  Plain,
  Desert,
  Snow,
  Cave,
  Nether,
  Mesa,
  Jungle,
  Ocean,
  Moon,
  Mars,
  Volcano,
  TwilightForest,
  TheEnd,
  Wasteland,
  Sky,
  HerobrineLair
}
