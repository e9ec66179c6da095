/*
 * Makes time unstable while the pickaxe power is Active. A coroutine loops, and each real second
 * it eases Time.timeScale and global pitch to a random slow or fast value and shows the matching
 * effect, with a looping intro sound and a camera shake. At End it stops everything and restores
 * time, pitch, effects and the borrowed audio source.
 */
using UnityEngine;
using System.Collections;

public class UnstablePickaxeScript : MonoBehaviour{
	public GameObject SpeedUpEffect;
	public GameObject SlowDownEffect;
	public AudioClip UnstableIntro;

	private AudioSource InterruptableAudioSource;

	/// <summary>
	/// Set at End so that any value tween still running stops writing time scale and pitch after
	/// they have been reset to 1.
	/// </summary>
	private bool ShouldStopChangingTime;


	// Use this for initialization
	void Start () {
		PickaxePowerController.PickaxePowerEvent += CheckPowerState;
	}



	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPowerState;
	}
	
	void CheckPowerState(PickaxePowerController.PowerState pState)
	{
		if (pState == PickaxePowerController.PowerState.Active) {
			ShouldStopChangingTime = false;
			StartCoroutine (randomizeTime());
		} else if (pState == PickaxePowerController.PowerState.End) {
			ShouldStopChangingTime = true;
			StopAllCoroutines ();
			LeanTween.cancel(gameObject);

			Time.timeScale = 1;
			AudioManager.GlobalPitchSetting = 1;

			SpeedUpEffect.SetActive (false);
			SlowDownEffect.SetActive(false);

			if(InterruptableAudioSource != null)
			{
				AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSource);
			}
		}
	}

	IEnumerator randomizeTime()
	{

		bool enableSlowEffectEffect = false;		

		InterruptableAudioSource = AudioManager.GetInterruptableAudioSource();
		if(InterruptableAudioSource != null)
		{
			InterruptableAudioSource.clip = UnstableIntro;
			InterruptableAudioSource.loop = true;
			InterruptableAudioSource.Play();
		}

		EZCameraShake.CameraShaker.Instance.ShakeOnce (15f, 16.29f, 10, 10, new Vector3(.4f, .15f, 0f), new Vector3(0f, 0f, 0f));

		while (PickaxePowerController.CurrentPowerState == PickaxePowerController.PowerState.Active) {
			// Integer Random.Range excludes the max, so this is a coin flip: 0 picks a slow target
			// of 0.05 to 0.4, and 1 picks a fast target of 6 to 10.
			float randomTimeScale = Random.Range(0,2);
			enableSlowEffectEffect = randomTimeScale == 0;
			
			randomTimeScale = (randomTimeScale == 0)? Random.Range (0.05f, 0.4f) : Random.Range (6f, 10f);
			
			float currentTimeScale = Time.timeScale;
			
			// Real-time wait, so the interval stays one second whatever the current scale; the
			// state is checked again afterwards because End may have arrived meanwhile.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
			
			if (PickaxePowerController.CurrentPowerState == PickaxePowerController.PowerState.Active) {
				SpeedUpEffect.SetActive (!enableSlowEffectEffect);
				SlowDownEffect.SetActive(enableSlowEffectEffect);

				LeanTween.value (currentTimeScale, randomTimeScale, 0.75f).setIgnoreTimeScale (true).setOnUpdate ((float value) => {
					if (!ShouldStopChangingTime) {							
						Time.timeScale = value;
						AudioManager.GlobalPitchSetting = value;
					}
				});
	
			}
		}
	}


}
