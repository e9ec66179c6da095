/// <summary>
/// Store products. Order of the packs in RunicStoreView; EliteSubscription is the 'Elite'
/// subscription.
/// </summary>
public enum IAP
{
  RunicSmall,
  RunicMed,
  RunicLarge,
  RunicXLarge,
  RunicXXLarge,
  EliteSubscription
}
