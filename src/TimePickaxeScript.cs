/*
 * Turns the pickaxe power into slow motion. When the power becomes Active, it spawns the clock
 * icon and, after a delay, eases the time scale and global audio pitch from 1 down to
 * TimeScaleToUse with a grayscale fade. At End it eases both back to 1. It subscribes in Start and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class TimePickaxeScript : MonoBehaviour {
	public float TimeScaleToUse;

	// Use this for initialization
	void Start () {
		PickaxePowerController.PickaxePowerEvent += CheckForSlowMo;
	}

	void CheckForSlowMo(PickaxePowerController.PowerState pState)
	{

		if (pState == PickaxePowerController.PowerState.Active) {
			StartCoroutine(SetSlowMo(true, 1f));
			Instantiate(Resources.Load("Model/Pickaxes/Effects/TimePickaxe/ClockIcon"));
		}
		else if(pState == PickaxePowerController.PowerState.End)
		{
			StartCoroutine(SetSlowMo(false, 0f));
		}
	}

	IEnumerator SetSlowMo(bool shouldEnable, float delay)
	{
		// WaitForSeconds runs on scaled time, and the 1-second activation delay is measured before
		// slow motion begins.
		yield return new WaitForSeconds(delay);
		
		if (shouldEnable) 
		{
			CameraEffect.Instance.FadeGrayScale (0f, 0.5f, 1f, false);
			LeanTween.value(1f, TimeScaleToUse, 1f).setIgnoreTimeScale(true).setOnUpdate ((float value) => {
				Time.timeScale = value;
				AudioManager.GlobalPitchSetting = value;
			});


		}
		else 
		{
			CameraEffect.Instance.FadeGrayScale (0.5f, 0f, 1f, true);
			LeanTween.value(TimeScaleToUse, 1f, 1f).setIgnoreTimeScale(true).setOnUpdate ((float value) => {
				Time.timeScale = value;
				AudioManager.GlobalPitchSetting = value;
			});
		}


	}


	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckForSlowMo;
	}
}
