/// <summary>
/// Positions numbered from one, so the zero default names no member.
/// </summary>
public enum IronSourceBannerPosition
{
  TOP = 1,
  BOTTOM = 2
}
