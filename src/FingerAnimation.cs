/// <summary>
/// Three finger animation styles; Tap is zero and thus the default.
/// </summary>
public enum FingerAnimation
{
  Tap,
  SlideInFromBelow,
  FadeIn
}
