/// <summary>
/// Banner sizes numbered one to four; zero, the default, matches none.
/// </summary>
public enum IronSourceBannerSize
{
  BANNER = 1,
  LARGE_BANNER = 2,
  RECTANGLE_BANNER = 3,
  TABLET_BANNER = 4
}
