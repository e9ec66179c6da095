/*
 * During the pickaxe power, moves the held pickaxe to a set X, slides in a spawned second pickaxe,
 * dims the light and adds an extra hit to every touch or swing pick. Both the Active and End power
 * states run SetupPickaxePower. Enabling subscribes DoubleTouchPick to GameData's touch and swing
 * events after 1 s. Disabling unsubscribes at once and destroys the spawned pickaxe 1 s later.
 * DoubleTouchPick swings the pickaxe with a sound, a shake and a hit effect.
 */
using System.Collections;
using UnityEngine;

public class MythicHammerScript : MonoBehaviour
{

	[SerializeField]
	GameObject MythicHitEffect;
	[SerializeField]
	PickaxeScript PickaxeParentScript;

	[SerializeField]
	float pickaxePowerPosition;
	[SerializeField]
	float dummyPickaxePosition;

	[SerializeField]
	float timePickaxePowerPosition;

	[SerializeField]
	GameObject dummyPickaxePrefab;

	private GameObject dummyPickaxe;

	private float initialPickaxePositionX;
	/// <summary>
	/// X position the spawned pickaxe slides back to when the power ends.
	/// </summary>
	private float initialDummyPickaxePositionX = -6f;

	[SerializeField]
	AudioClip[] HitEffects;
	/// <summary>
	/// One cached wait object, reused for both 1 s delays.
	/// </summary>
	WaitForSeconds oneSecond = new WaitForSeconds (1);

	// Use this for initialization
	void Start()
	{
		// World X at Start is where the pickaxe returns when the power ends.
		initialPickaxePositionX = gameObject.transform.position.x;
		PickaxePowerController.PickaxePowerEvent += CheckPickaxePowerEvent;
	}

	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPickaxePowerEvent;
		// These handlers are only added while the power runs, so removing them here covers
		// destruction mid-power.
		GameData.TouchPickEvent -= DoubleTouchPick;
		GameData.SwingPickEvent -= DoubleTouchPick;
	}

	private void CheckPickaxePowerEvent(PickaxePowerController.PowerState powerState)
	{
		if (powerState == PickaxePowerController.PowerState.Active)
			StartCoroutine (SetupPickaxePower (true));
		else if (powerState == PickaxePowerController.PowerState.End)
			StartCoroutine (SetupPickaxePower (false));


	}

	//When the pickaxe power is active or ended
	IEnumerator SetupPickaxePower(bool shouldEnable)
	{

		if (shouldEnable) {
			PickaxeParentScript.MovePickaxeToDestination (pickaxePowerPosition, timePickaxePowerPosition);
			dummyPickaxe = Instantiate (dummyPickaxePrefab);

			LeanTween.moveX (dummyPickaxe, dummyPickaxePosition, timePickaxePowerPosition);
			// Extra hits begin 1 s after Active, while the move tweens run for
			// timePickaxePowerPosition.
			yield return oneSecond;
			MasterLightScript.Instance.FadeLightIntensity (1f, 0.6f);
			GameData.TouchPickEvent += DoubleTouchPick;
			GameData.SwingPickEvent += DoubleTouchPick;

		} else {
			PickaxeParentScript.MovePickaxeToDestination (initialPickaxePositionX, timePickaxePowerPosition);

			LeanTween.moveX (dummyPickaxe, initialDummyPickaxePositionX, timePickaxePowerPosition);
			MasterLightScript.Instance.FadeLightIntensity (0.6f, 1f, true);
			GameData.TouchPickEvent -= DoubleTouchPick;
			GameData.SwingPickEvent -= DoubleTouchPick;
			yield return oneSecond;

			// The spawned pickaxe is destroyed 1 s after its slide back begins.
			Destroy (dummyPickaxe);
		}
	}

	/// <summary>
	/// Swings the pickaxe, then applies blockDamage to the block level, adds pickGain and shows
	/// pickGainStr on the HUD with the critical flag.
	/// </summary>
	private void DoubleTouchPick(double pickGain, string pickGainStr, bool critical, double blockDamage)
	{
		PickaxeParentScript.SwingPickaxe (CallBackForEffect);
		BlockLevelManager.Instance.BlockLevelHit (blockDamage);
		GameData.EarnPicks (pickGain);
		ResourceManager.GUI_pointsHUD.displayPickPlus (pickGainStr, false, critical);
	}

	private void CallBackForEffect()
	{
		// Random.Range with int arguments excludes the upper bound, so the index always falls
		// inside HitEffects.
		AudioManager.Play (HitEffects[Random.Range(0,HitEffects.Length)], 0f);

		EZCameraShake.CameraShaker.Instance.ShakeOnce (1, 10, 0.1f, 0.1f, new Vector3 (0.4f, 0.15f, 0), new Vector3 (0, 0, 0));

		// The hit effect instance removes itself after 2 s.
		Destroy (Instantiate (MythicHitEffect), 2);

	}
}
