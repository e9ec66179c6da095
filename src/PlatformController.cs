using UnityEngine;

public static class PlatformController
{
    /// <summary>
    /// This device's id, the same on every run; PlayFab sign-in uses it when the player has no
    /// custom id yet.
    /// </summary>
    public static string DeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
