/// <summary>
/// Four banner size options, with explicit values numbered 1 to 4.
/// </summary>
public enum IronSourceBannerSize
  {
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    TABLET_BANNER = 4
  }
