/// <summary>
/// Six capture options, each approach in asynchronous and synchronous form.
/// </summary>
public enum CaptureMethod
{
  AppCapture_Asynch, AppCapture_Synch,
  ReadPixels_Asynch, ReadPixels_Synch,
  RenderToTex_Asynch, RenderToTex_Synch
}
