using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Player input outside the GUI and the device helpers: a tap on the block (mainGUI's touch
/// area, with no menu, popup or uGUI screen over it) swings the pickaxe and mines; the activity
/// spinner with its timeout, vibration and the on-screen keyboard. TapClickArea feeds it the
/// pointer each frame.
/// </summary>
public static class InputController
{
    /// <summary>
    /// The block lies under every GUI layer.
    /// </summary>
    private const int BLOCK_GUI_DEPTH = 10;
    private static float s_activityIndicatorStopTime = -1f;

    private static bool IsActivityIndicatorShowing
    {
        get { return s_activityIndicatorStopTime >= 0f; }
    }

    /// <summary>
    /// True when a tap at this IMGUI point (top-left origin) lands on the block: inside the touch
    /// area while the default screen shows and nothing takes the tap first.
    /// </summary>
    public static bool IsTapOnBlock(Vector2 guiPoint)
    {
        if (!mainGUI.TouchClickLocation.Contains(guiPoint))
            return false;
        // An open old menu, popup, alert or GUI state (tutorials, boss, ads...) takes the tap.
        if (ResourceManager.mainGUI != null && !ResourceManager.mainGUI.isDefaultGUI())
            return false;
        if (!mainGUI.IsGUIinteractable(BLOCK_GUI_DEPTH))
            return false;
        // So does any uGUI screen over the HUD, or a source that blocks clicks.
        if (UIScreenManager.ClickBlocked)
            return false;
        if (UIScreenManager.Instance != null)
        {
            string screen = UIScreenManager.Instance.GetActiveScreenName();
            if (!string.IsNullOrEmpty(screen) && screen != UIScreenManager.MainScreenName)
                return false;
        }
        return true;
    }

    /// <summary>
    /// A tap on the block: the pickaxe swings and the tap mines.
    /// </summary>
    public static void TapBlock()
    {
        if (PickaxeScript.Instance != null)
            PickaxeScript.Instance.SwingPickaxe(null);
        GameData.touchPick();
    }

    public static void StartActivityIndicatorWithTimeout(int seconds)
    {
        Handheld.StartActivityIndicator();
        s_activityIndicatorStopTime = Time.realtimeSinceStartup + seconds;
    }

    public static void StopActivityIndicator()
    {
        if (!IsActivityIndicatorShowing)
            return;
        s_activityIndicatorStopTime = -1f;
        Handheld.StopActivityIndicator();
    }

    /// <summary>
    /// Stops a spinner whose timeout has passed (TapClickArea calls this every frame).
    /// </summary>
    public static void CheckActivityIndicatorTimeout()
    {
        if (IsActivityIndicatorShowing && Time.realtimeSinceStartup >= s_activityIndicatorStopTime)
            StopActivityIndicator();
    }

    public static void Vibrate()
    {
        if (GameData.vibrateEnabled)
            Handheld.Vibrate();
    }

    /// <summary>
    /// Closes the on-screen keyboard by taking the focus off the input field.
    /// </summary>
    public static void DisableKeyboard()
    {
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);
    }
}
