/// <summary>
/// Store products. Order of the packs in RunicStoreView.
/// </summary>
public enum IAP
{
  RunicSmall,
  RunicMed,
  RunicLarge,
  RunicXLarge,
  RunicXXLarge
}
