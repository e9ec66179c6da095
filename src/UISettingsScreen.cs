/*
 * Settings screen that shows each GameData preference as an active or hidden highlight when it is
 * activated and flips those preferences from button handlers. Most toggles go through
 * ToggleSettingWithClick, which writes the static field by reference and plays a click. Some
 * toggles also apply the change right away to lighting, frame rate or audio volume, and turning
 * notifications on first runs a push-permission check. Graphics quality is a level from 0 to 2 and
 * is shown by coloring one of three labels yellow.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISettingsScreen: UISubcanvas
{
    //references
    public Image audioHighlight;
    public Image idleProdHighlight;
    public Image abilityCooldownHighlight;
    public Image vibrateBlockBreakHighlight;
    public Image vibrateOnCreepHighlight;
    public Image batterySaverHighlight;
    public Image blockBreakHighlight;
    public Image pickSwingHighlight;
    public Image graphicShadowHighlight;
    public Image fullscreenHighlight;
    public TextMeshProUGUI lowGraphicText;
    public TextMeshProUGUI medGraphicText;
    public TextMeshProUGUI highGraphicText;
    public GameObject deviceSyncButton;
    public GameObject deviceSyncOnText;

    #region Main

    //entry point for internal code, similar to Show()
    protected override void Activate()
    {
        base.Activate();
        // Highlights are set only here, from the values in GameData when the screen is activated.
        InitHighlightStates();
        RefreshDeviceSyncState();
    }

    void RefreshDeviceSyncState()
    {
        // Active states change only when they disagree with the sync flag: a synced account hides
        // the sync button and shows the "on" text, and an unsynced one does the reverse.
        if (GameData.accountSyncedFB && (deviceSyncButton.activeSelf || !deviceSyncOnText.activeSelf))
        {
            deviceSyncButton.SetActive(false);
            deviceSyncOnText.SetActive(true);
        }
        else if (!GameData.accountSyncedFB && (!deviceSyncButton.activeSelf || deviceSyncOnText.activeSelf))
        {
            deviceSyncButton.SetActive(true);
            deviceSyncOnText.SetActive(false);
        }
    }
    #endregion

    public void ToggleVibrate()
    {
        bool newValue = !GameData.vibrateEnabled;
        ToggleSettingWithClick(ref GameData.vibrateEnabled, newValue);
    }

    public void ToggleShadows()
    {
        bool newVal = !GameData.shadowsEnabled;
        // Lighting is updated before the stored flag is written.
        MasterLightScript.Instance.SetShadows(newVal);
        ToggleSettingWithClick(ref GameData.shadowsEnabled, newVal);
    }

    public void ToggleBatterySaver()
    {
        bool newValue = !GameData.batterySaverEnabled;
        ToggleSettingWithClick(ref GameData.batterySaverEnabled, newValue);
        // Called after the flag is written.
        GameData.UpdateFrameRate();
    }

    public void ToggleAudio()
    {
        bool newValue = !GameData.audioEnabled;
        // AudioListener.volume is global, so 0 mutes everything; the click below is heard only
        // when audio is being turned on.
        AudioListener.volume = newValue ? 1 : 0;
        GameData.audioEnabled = newValue;

        AudioManager.Play(ResourceManager.AudioLabel.TabClick);
    }

    public void ToggleIdleProductionNotif()
    {       
        bool newValue = !GameData.chestNotifEnabled;
        // The permission check runs only when notifications are being turned on, never when
        // turning them off.
        if (newValue)
        {
            NotificationPermCheck();
        }
        ToggleSettingWithClick(ref GameData.chestNotifEnabled, newValue);
    }

    public void ToggleAbilityNotif()
    {
        bool newValue = !GameData.abilityNotifEnabled;
        if (newValue)
        {            
            NotificationPermCheck();
        }
        ToggleSettingWithClick(ref GameData.abilityNotifEnabled, newValue);
    }

    public void ToggleFullscreen()
    {
        bool newValue = !Screen.fullScreen;
        // Uses Unity's screen state directly: nothing is stored in GameData and no click is
        // played.
        Screen.fullScreen = newValue;
    }

    public void DeviceSync()
    {
        ResourceManager.PopupViewController.ShowPopup(new DeviceSyncPopup(), false);
        UIScreenManager.Instance.BackToRoot();
    }

    public void ToggleCreepVibrate()
    {
        bool newValue = !GameData.vibrateCreepEnabled;
        ToggleSettingWithClick(ref GameData.vibrateCreepEnabled, newValue);
    }

    public void ToggleBreakAnimation()
    {
        // The stored flag means the animation is disabled, so true turns the animation off.
        bool newValue = !GameData.isBlockBreakDisabled; //again, inverted
        ToggleSettingWithClick(ref GameData.isBlockBreakDisabled, newValue);
    }

    public void TogglePickaxeSwingAnimation()
    {
        bool newValue = !GameData.isPickSwingDisabled;
        ToggleSettingWithClick(ref GameData.isPickSwingDisabled, newValue);
    }

    public void SetGraphicsLow()
    {
        // Levels 0, 1 and 2 map to the low, medium and high labels in SetGraphicHighlight.
        GameData.SetGFXQualityLevel(0);        
        SetGraphicHighlight();
        AudioManager.Play(ResourceManager.AudioLabel.TabClick);
    }

    public void SetGraphicsMed()
    {
        GameData.SetGFXQualityLevel(1);                
        SetGraphicHighlight();
        AudioManager.Play(ResourceManager.AudioLabel.TabClick);
    }

    public void SetGraphicsHigh()
    {
        GameData.SetGFXQualityLevel(2);        
        SetGraphicHighlight();
        AudioManager.Play(ResourceManager.AudioLabel.TabClick);
    }
        
    public void AmpCodesAction()
    {
        AudioManager.Play(ResourceManager.AudioLabel.TabClick);

        //if portrait, need to hide main screen to show popup correctly - restores automatically
        if (!GUIextensions.IsLandscape)
        {
            // In portrait, "Main" is shown first, then the popup on top of it.
            UIScreenManager.Instance.Show("Main");
        }

            UIScreenManager.Instance.Show("RedeemCodePopup");
    }
        
    //Helpers (within file only)
     
    void ToggleSettingWithClick(ref bool setting, bool newValue)
    {
        // Passing the field by ref lets this one helper write any of the static GameData flags.
        setting = newValue;
        AudioManager.Play(ResourceManager.AudioLabel.TabClick);
    }

    void InitHighlightStates()
    {
        // need to account for inverted value on block break
        audioHighlight.gameObject.SetActive(GameData.audioEnabled);
        idleProdHighlight.gameObject.SetActive(GameData.chestNotifEnabled);
        abilityCooldownHighlight.gameObject.SetActive(GameData.abilityNotifEnabled);
        vibrateBlockBreakHighlight.gameObject.SetActive(GameData.vibrateEnabled);
        vibrateOnCreepHighlight.gameObject.SetActive(GameData.vibrateCreepEnabled);
        graphicShadowHighlight.gameObject.SetActive(GameData.shadowsEnabled);
        batterySaverHighlight.gameObject.SetActive(GameData.batterySaverEnabled);
        // The highlight follows the "disabled" flag, so it is lit when block-break animation is
        // off.
        blockBreakHighlight.gameObject.SetActive(GameData.isBlockBreakDisabled);
        pickSwingHighlight.gameObject.SetActive(GameData.isPickSwingDisabled);
        fullscreenHighlight.gameObject.SetActive(Screen.fullScreen);

        SetGraphicHighlight();
    }

    void SetGraphicHighlight()
    {
        // Exactly one label turns yellow for levels 0 to 2; any other value leaves all three
        // white.
        lowGraphicText.color = GameData.gfxQualitySetting == 0 ? Color.yellow : Color.white;
        medGraphicText.color = GameData.gfxQualitySetting == 1 ? Color.yellow : Color.white;
        highGraphicText.color = GameData.gfxQualitySetting == 2 ? Color.yellow : Color.white;
    }

    public static void NotificationPermCheck()
    {
        // The popup is shown only on iPhone when permission has not yet been requested; on every
        // other platform, or once requested, push permission is enabled directly.
        if(!GameData.pushNotifPermRequested && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResourceManager.PopupViewController.ShowPopup(new NotifPermPopup());
        }
        else
        {
            PluginController.EnablePushPerm();
        }
    }
}
