/*
 * Plays a one-shot lightning storm when the pickaxe power turns active. The light dims and swing
 * tracking pauses. After 1.5 seconds a white screen flash and a camera shake fire, and then the
 * light and swing tracking are restored.
 */
using UnityEngine;
using System.Collections;

public class LightningPickaxeScript : MonoBehaviour 
{
    [SerializeField]
    private AudioClip startOfLightningStormAudio;

    [SerializeField]
    private AudioClip flashLightAudio;

    private float startIntensity;
    private float endInensity;

    private void Start()
    {
        PickaxePowerController.PickaxePowerEvent += CheckPowerEvent;
    }

    /// <summary>
    /// Restores the light, swing tracking and screen fade in case the object is destroyed
    /// mid-storm.
    /// </summary>
    private void OnDestroy()
    {
        MasterLightScript.Instance.ResetLightIntensity();
        PickaxeScript.ShouldTrackSwinging = true;
        FadeGUI.ResetFade();
        PickaxePowerController.PickaxePowerEvent -= CheckPowerEvent;
    }

    private void CheckPowerEvent(PickaxePowerController.PowerState powerState)
    {
        if(powerState == PickaxePowerController.PowerState.Active)
        {
            StartCoroutine(lightningStorm(true));
        }    
    }

    /// <summary>
    /// The only caller passes true, so the flash branch always runs.
    /// </summary>
    private IEnumerator lightningStorm(bool isStarting)
    {
        AudioManager.Play(startOfLightningStormAudio);

        MasterLightScript.Instance.FadeLightIntensity(1f, 0.3f, false);

        PickaxeScript.ShouldTrackSwinging = false;

        yield return new WaitForSeconds(1.5f);

        if (isStarting)
        {
            AudioManager.Play(flashLightAudio);

            FadeGUI.FadeIn(0.1f, Color.white);

            // The white fade-in holds for 0.1 seconds before fading out over half a second.
            yield return new WaitForSeconds(0.1f);

            FadeGUI.FadeOut(0.5f);

            EZCameraShake.CameraShaker.Instance.ShakeOnce(3f, 16.29f, 1f, 1f, new Vector3(0.4f, 0.15f, 0f), new Vector3(0, 0, 0));
        }

        PickaxeScript.ShouldTrackSwinging = true;
        MasterLightScript.Instance.FadeLightIntensity(0.3f, 1f, true);  
    }
}
