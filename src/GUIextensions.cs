/*
 * Tracks screen size and orientation for the GUI through static state and two events. Start
 * registers ResizeCheckMobile with TimerController, and that method raises ScreenRescaled whenever
 * the size changes. ResizeCheck waits until a resize has settled and then calls ScreenHasScaled,
 * which snaps the width to the nearest supported aspect ratio, applies the new resolution and
 * switches orientation if needed. ChangeOrientation updates IsLandscape and the base text style,
 * then raises ScreenLandscapeSwap followed by ScreenRescaled.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIextensions : MonoBehaviour
{
    /// <summary>
    /// Landscape and portrait ratio names; their width-to-height values are in aspectRatioFloats.
    /// </summary>
    public enum AspectRatio
    {
        LAND_5_4, LAND_16_9, LAND_16_10,
        PORT_3_4, PORT_9_16, PORT_9_19p5,
    }

    private const bool AUTO_ROTATE_ENABLED = false;
    private const float SCREEN_CHECK_FREQ = 0.2f;
    private const float MOBILE_SCREEN_CHECK_FREQ = 1f;

    #region STATICS
    public static bool IsLandscape;
    public static bool HasAutoAspectRatio;
    /// <summary>
    /// Set to the startup screen size in Awake and to the snapped size in ScreenHasScaled.
    /// </summary>
    public static int desiredHeight;
    public static int desiredWidth;

    public static event System.Action ScreenLandscapeSwap;
    public static event System.Action ScreenRescaled;

    private int lastWidth;
    private int lastHeight;

    /// <summary>
    /// Screen size seen at the previous ResizeCheck while a resize is in progress.
    /// </summary>
    private int dragWidth;
    private int dragHeight;
    private bool isDragging;
    /// <summary>
    /// Next slot to write in resSetHistory, cycling through 0 to 3.
    /// </summary>
    private int resSetHistoryIndex;
    #endregion

    #region RESOLUTION SETS
    /// <summary>
    /// Width divided by height for each ratio, e.g. 1.78 for 16:9 and 0.4615 for 9:19.5.
    /// </summary>
    private Dictionary<AspectRatio, float> aspectRatioFloats = new Dictionary<AspectRatio, float>()
    {
        { AspectRatio.LAND_5_4, 1.25f },
        { AspectRatio.LAND_16_9, 1.78f },
        { AspectRatio.LAND_16_10, 1.6f },
        { AspectRatio.PORT_3_4, 0.75f },
        { AspectRatio.PORT_9_16, 0.56f },
        { AspectRatio.PORT_9_19p5, 0.4615f }
    };

    private AspectRatio[] LAND_RATIOS =
    {
        AspectRatio.LAND_5_4,
        AspectRatio.LAND_16_9,
        AspectRatio.LAND_16_10
    };

    private AspectRatio[] PORT_RATIOS =
    {
        AspectRatio.PORT_3_4,
        AspectRatio.PORT_9_16,
        AspectRatio.PORT_9_19p5
    };

    private AspectRatio[] BOTH_RATIOS =
    {
        AspectRatio.LAND_5_4,
        AspectRatio.LAND_16_9,
        AspectRatio.LAND_16_10,
        AspectRatio.PORT_3_4,
        AspectRatio.PORT_9_16,
        AspectRatio.PORT_9_19p5
    };

    /// <summary>
    /// A ring of the last four resolutions applied. The starting rows all differ, so the early
    /// return in ScreenHasScaled cannot fire until four matching sizes have been recorded.
    /// </summary>
    private int[,] resSetHistory = new int[,]
    {
        { 0, 0 },
        { 1, 1 },
        { 2, 2 },
        { 3, 3 }
    };
    #endregion

    /// <summary>
    /// Horizontal camera offset for each ratio: -2.25 for every landscape ratio and 0 for every
    /// portrait ratio.
    /// </summary>
    public static Dictionary<AspectRatio, float> CamXOffsets = new Dictionary<AspectRatio, float>()
    {
        { AspectRatio.LAND_5_4, -2.25f },
        { AspectRatio.LAND_16_9, -2.25f },
        { AspectRatio.LAND_16_10, -2.25f },
        { AspectRatio.PORT_3_4, 0f },
        { AspectRatio.PORT_9_16, 0f },
        { AspectRatio.PORT_9_19p5, 0f }
    };

    public static AspectRatio CurrentAspectRatio = AspectRatio.PORT_9_16;

    void Awake()
    {
        desiredWidth = Screen.width;
        desiredHeight = Screen.height;
    }

    void Start()
    {
        lastWidth = Screen.width;
        lastHeight = Screen.height;
        TimerController.AddStartTimer("ResizeCheckMobile", 1f, 1f, true, ResizeCheckMobile);
    }

    void ResizeCheck()
    {
        // Works in two phases. The first size change sets isDragging and records the size; later
        // checks compare against it, and only when two checks in a row see the same size is the
        // resize treated as finished. lastWidth only changes in ScreenHasScaled.
        if (isDragging)
        {
            if (dragWidth == Screen.width && dragHeight == Screen.height)
            {
                isDragging = false;
                ScreenHasScaled(Screen.width, Screen.height);
            }
            else
            {
                dragWidth = Screen.width;
                dragHeight = Screen.height;
            }
        }
        else
        {
            if (lastWidth != Screen.width || lastHeight != Screen.height)
            {
                if (!isDragging)
                {
                    isDragging = true;
                    dragWidth = Screen.width;
                    dragHeight = Screen.height;
                }
            }
        }
    }

    public void ResizeCheckMobile()
    {
        // Unlike ResizeCheck, this raises ScreenRescaled on every size change without snapping or
        // changing the resolution.
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;

            if (ScreenRescaled != null)
                ScreenRescaled();
        }
    }

    void ScreenHasScaled(int newWidth, int newHeight)
    {
        // record resolution history
        int testWidth = newWidth;
        int testHeight = newHeight;

        // The size is recorded before the check, so the method returns early only when all four
        // slots hold the new size.
        resSetHistory[resSetHistoryIndex, 0] = newWidth;
        resSetHistory[resSetHistoryIndex, 1] = newHeight;

        resSetHistoryIndex = resSetHistoryIndex == 3 ? 0 : resSetHistoryIndex + 1;

        bool exit = true;
        for (int i = 0; i < resSetHistory.GetLength(0); i++)
        {
            if (resSetHistory[i, 0] != newWidth || resSetHistory[i, 1] != newHeight)
            {
                exit = false;
                break;
            }
        }
        if (exit) return;

        // For example, 1080x1920 gives 0.5625, which rounds to 0.56. In portrait that matches
        // PORT_9_16, so the width becomes (int)(0.56*1920)=1075 while the height stays 1920. The
        // candidate ratios come from the set for the current IsLandscape.
        float wantedAspectRatio = (float)newWidth / (float)newHeight;
        wantedAspectRatio = System.Convert.ToSingle(System.Math.Round(wantedAspectRatio, 2));

        AspectRatio closestAspectRatio = ClosestAspectRatio(wantedAspectRatio);
        newWidth = (int)(aspectRatioFloats[closestAspectRatio] * newHeight);
        HasAutoAspectRatio = true;
        CurrentAspectRatio = closestAspectRatio;

        lastWidth = newWidth;
        lastHeight = newHeight;

        bool useFullscreen = false;
        bool useFullscreenResolution = false;

        if (Screen.currentResolution.width == testWidth) useFullscreenResolution = true;

        desiredWidth = newWidth;
        desiredHeight = newHeight;

        // useFullscreen is false here, so Screen.SetResolution applies the snapped size in a
        // window.
        if (useFullscreenResolution && useFullscreen)
            Screen.fullScreen = true;
        else
            Screen.SetResolution(newWidth, newHeight, useFullscreen);

        // A flip raises ScreenRescaled inside ChangeOrientation and again at the end of this
        // method.
        if (newWidth > newHeight && !IsLandscape)
            ChangeOrientation(true);
        else if (IsLandscape && newWidth <= newHeight)
            ChangeOrientation(false);

        // Refreshes the base text style before ScreenRescaled listeners run.
        GUIUtil.UpdateBaseTextStyleSize();

        if (ScreenRescaled != null)
            ScreenRescaled();
    }

    AspectRatio ClosestAspectRatio(float wantedAspectRatio)
    {
        // For a landscape value of 1.7 the differences are 0.45, 0.08 and 0.10, so LAND_16_9 is
        // picked. Because the test is a strict <, a tie keeps the earlier ratio.
        AspectRatio[] chosenRatios = IsLandscape ? LAND_RATIOS : PORT_RATIOS;

        AspectRatio closestRatio = chosenRatios[0];
        float closestAspectRatio = Mathf.Infinity;

        for (int i = 0; i < chosenRatios.Length; i++)
        {
            float diff = Mathf.Abs(aspectRatioFloats[chosenRatios[i]] - wantedAspectRatio);

            if (diff < closestAspectRatio)
            {
                closestAspectRatio = diff;
                closestRatio = chosenRatios[i];
            }
        }

        return closestRatio;
    }

    public static void ChangeOrientation(bool EnableLandscape)
    {
        // Does nothing when the requested orientation is already active; otherwise it sets the
        // flag, updates the text style, then raises the swap event before the rescale event.
        if (EnableLandscape && !IsLandscape)
        {
            IsLandscape = true;
            GUIUtil.UpdateBaseTextStyleSize();

            if (ScreenLandscapeSwap != null)
                ScreenLandscapeSwap();

            if (ScreenRescaled != null)
                ScreenRescaled();
        }
        else if (!EnableLandscape && IsLandscape)
        {
            IsLandscape = false;
            GUIUtil.UpdateBaseTextStyleSize();

            if (ScreenLandscapeSwap != null)
                ScreenLandscapeSwap();

            if (ScreenRescaled != null)
                ScreenRescaled();
        }
    }
}
