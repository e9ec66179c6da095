/// <summary>
/// Asks to connect the game to Facebook so progress syncs across devices, and runs DeviceSync's
/// login and link flow on "Connect". When the account is already synced it offers to unlink.
/// It is CloudRecovPopup's yes/no popup with its own texts and actions.
/// </summary>
public class DeviceSyncPopup : CloudRecovPopup
{
    public DeviceSyncPopup() : this(GameData.accountSyncedFB)
    {
    }

    private DeviceSyncPopup(bool isSynced)
        : base(isSynced ? "Unlink" : "Connect", isSynced ? "Close" : "Cancel", null,
               isSynced ? () => DeviceSync.DeLinkToNewCustomID() : DeviceSync.FBLoginForSync)
    {
        title = "Device Sync";
        message = isSynced ? "Your progress is synced\nwith Facebook.\n\nUnlink to play this device\nwith a new account."
            : "Log in with Facebook\nto sync your progress\nacross all your devices.";
    }
}
