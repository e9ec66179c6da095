/*
 * Drives a laser pickaxe effect. Start spawns a laser prefab, collects its baseLaserScript
 * children and collapses the center, left and right beam end markers onto their start markers.
 * Each frame, Update first grows the beams back out, center before sides, then tracks a held tap.
 * The first tapped frame stamps a time, and holding within 0.25 s of it starts a 0.5 s prep
 * coroutine. Once signalLaserStart is set, every tapped frame aims the beam end at the raycast
 * point and starts a block-hit coroutine, while releasing resets the state and ends every beam.
 * PickaxePowerEvent states switch textures, pitch and the extra beam types.
 */
using UnityEngine;
using System.Collections;
public class MainLaserPickaxeScript : MonoBehaviour {

	//ParentLaserPrefab Instance
	[SerializeField]
	GameObject LaserObjectEndPos;
	[SerializeField]
	GameObject LaserObjectParent;
	public GameObject LaserPrefab;

	/// <summary>
	/// Every baseLaserScript under the spawned prefab, inactive ones included. All texture, pitch
	/// and state changes loop over this array.
	/// </summary>
	baseLaserScript[] laserScript;
	[SerializeField]
	GameObject[] centerLaserEndPosObject;
	[SerializeField]
	GameObject[] leftLaserEndPosObject;
	[SerializeField]
	GameObject[] rightLaserEndPosObject;
	[SerializeField]
	GameObject[] centerLaserStartPosObject;
	[SerializeField]
	GameObject[] leftLaserStartPosObject;
	[SerializeField]
	GameObject[] rightLaserStartPosObject;

	[SerializeField]
	Texture levelOneTexture;
	[SerializeField]
	Texture levelTwoTexture;
	[SerializeField]
	Texture defaultTexture;

	/// <summary>
	/// Target local positions for the fully extended beams. Start captures them from element 0 of
	/// each end-marker array before TurnLasers(false) collapses the markers.
	/// </summary>
	Vector3 rightLaserEndExtended;
	Vector3 leftLaserEndExtended;
	Vector3 centerLaserEndExtended;
	[SerializeField]
	AudioClip ppActiveAudioClip;

	[SerializeField]
	AudioClip ppEndAudioClip;
	[SerializeField]
	AudioClip initLasersAudioClip;


	/// <summary>
	/// Set once TurnLasersOn reports the grow-out finished; until then Update calls TurnLasersOn
	/// every frame.
	/// </summary>
	bool areLasersOn;
	bool centerLaserOn;
	/// <summary>
	/// Time.time of the first tapped frame. A value of 0 means no tap is being tracked, and
	/// ResetLasers puts it back to 0 on release.
	/// </summary>
	float lastTouchTime;
	float lastLaserBlockHit;
	/// <summary>
	/// Set by signalLaserStartRoutine after its 0.5 s wait; while true, tapped frames aim and fire
	/// the beam.
	/// </summary>
	bool signalLaserStart;
	/// <summary>
	/// Keeps a second prep coroutine from starting during the 0.5 s wait.
	/// </summary>
	bool isLaserBeingPrepped;
	bool initAudioPlayed;

	/// <summary>
	/// True during the 0.1 s flash in startPickaxePower. Update treats it like a release and resets
	/// the lasers.
	/// </summary>
	bool pauseBeforePickaxePower;
	/// <summary>
	/// While true, hitLaserBlock only waits 0.25 s and clears the flag instead of registering a
	/// hit, so the first aimed frames give no pick.
	/// </summary>
	bool isFirstLaserHit = true;

	Camera mainCameraReference;

	void Start()
	{
		mainCameraReference = Camera.main;

		// The instance is not parented to this object, which is why OnDestroy destroys it
		// explicitly.
		LaserObjectParent = Instantiate (LaserPrefab) as GameObject;


		rightLaserEndExtended = rightLaserEndPosObject[0].transform.localPosition;
		leftLaserEndExtended = leftLaserEndPosObject[0].transform.localPosition;
		centerLaserEndExtended = centerLaserEndPosObject[0].transform.localPosition;

		// Passing true includes inactive children, which matters because the parent is deactivated
		// right after.
		laserScript = LaserObjectParent.GetComponentsInChildren<baseLaserScript> (true);
		// Only this end marker follows the aim; Update moves it to the raycast hit.
		LaserObjectEndPos = LaserObjectParent.transform.FindChild ("MainLaser/endPosmainLaser").gameObject;

		LaserObjectParent.SetActive (false);

		// Static event, so the matching unsubscribe in OnDestroy keeps a destroyed instance from
		// being called.
		PickaxePowerController.PickaxePowerEvent += onPowerStateChange;
		// Collapses each end marker onto its start marker so Update can animate the beams growing
		// from zero length.
		TurnLasers (false);
	}

	void OnDestroy()
	{
		Destroy (LaserObjectParent);
		PickaxePowerController.PickaxePowerEvent -= onPowerStateChange;
	}

	private void ResetLasers()
	{
		lastTouchTime = 0;

		signalLaserStart = false;
		isFirstLaserHit = true;
		TurnOffLaserBeam ();
	}

	private void TurnOffLaserBeam()
	{
		SetLasersOfType (baseLaserScript.LaserType.Primary, false);
		SetLasersOfType (baseLaserScript.LaserType.Secondary, false);
		SetLasersOfType (baseLaserScript.LaserType.Tertiary, false);
	}

	void Update()
	{
		if (!areLasersOn)
			TurnLasersOn ();

		// Any frame without a tap, or during the power-up flash, falls to the else branch and
		// resets.
		if (!pauseBeforePickaxePower && TapClickArea.CurrentlyTapped) { 
			// First tapped frame: stamp the start time and do nothing else this frame.
			if (lastTouchTime == 0f
				&& TapClickArea.CurrentlyTapped) {

				lastTouchTime = Time.time;
			} else if (signalLaserStart) {

				RaycastHit hit;
				// If the ray from the cursor hits nothing within 100 units, the end marker goes to
				// the world origin.
				Vector3 aimPt = new Vector3 ();


				
				if (Physics.Raycast (mainCameraReference.ScreenPointToRay (Input.mousePosition), out hit, 100)) {
					aimPt = hit.point;
				}

				LaserObjectEndPos.transform.position = aimPt;
				// A new coroutine starts on every tapped frame. The 0.15 s and 0.3 s gaps against
				// lastLaserBlockHit in hitLaserBlock limit how often picks register.
				StartCoroutine (hitLaserBlock ());
			} else if (Time.time - lastTouchTime <= 0.25f) {
				if (!isLaserBeingPrepped) {
					StartCoroutine (signalLaserStartRoutine ());
				}
			}
		}else{
			ResetLasers ();
		}
	}

	/// <summary>
	/// Set the speed of the pitch sound with the active pickaxe power
	/// </summary>
	/// <param name="enabled">Determines whether to speed up sound or set to normal speed</param>
	void SetActivePowerPitch(bool enabled)
	{
		// Enabling only raises the pitch cap to 2, while disabling sets both the cap and the
		// current pitch back to 1.
		if (enabled) {

			for(int i =0; i < laserScript.Length;i++)
				laserScript[i].SetMaxSoundPitch (2f);
		} else {
			for(int i =0; i < laserScript.Length;i++){
				laserScript[i].SetMaxSoundPitch (1f);
				laserScript[i].SetSoundPitch (1f);
			}
		}
	}

	void SetLasersOfType(baseLaserScript.LaserType laserType, bool enable)
	{
		// Start or End state goes to each script whose currentLaserType matches; scripts of other
		// types are left as they are.
		for (int i = 0; i < laserScript.Length; i++) {
			if (laserScript [i].currentLaserType == laserType) {
				if (enable)
					laserScript [i].SetState (baseLaserScript.State.Start);
				else
					laserScript [i].SetState (baseLaserScript.State.End);
			}
		}
	}

	void SetLaserTexture(Texture laserTexture)
	{
		for (int i = 0; i < laserScript.Length; i++) {
			laserScript [i].SetLaserType (laserTexture);
		}
	}

	private void onPowerStateChange(PickaxePowerController.PowerState powerState)
	{
		// Active and End run timed coroutines. LevelOne and LevelTwo swap textures directly, and
		// any other state falls back to the default texture.
		switch (powerState) {
		case(PickaxePowerController.PowerState.Active):
			StartCoroutine (startPickaxePower ());
			break;
		case(PickaxePowerController.PowerState.End):
			StartCoroutine (endPickaxePower ());
			break;
		case PickaxePowerController.PowerState.LevelOne:
			SetLaserTexture (levelOneTexture);
			break;
		case PickaxePowerController.PowerState.LevelTwo:
			SetLaserTexture (levelTwoTexture);
			break;
		default:
			SetLaserTexture (defaultTexture);
			break;
		}
	}

	#region coroutines
	IEnumerator signalLaserStartRoutine()
	{
		isLaserBeingPrepped = true;
		// The beams switch on 0.5 s after prep begins, even if the tap was released in the
		// meantime. In that case the next untapped frame resets and ends them again.
		yield return new WaitForSeconds (0.5f);
		isLaserBeingPrepped = false;
		signalLaserStart = true;
		isFirstLaserHit = true;
		
		LaserObjectParent.SetActive (true);
		SetLasersOfType (baseLaserScript.LaserType.Primary, true);

		// Secondary and tertiary beams join only while the pickaxe power is active.
		if (PickaxePowerController.IsActive) {
			SetLasersOfType (baseLaserScript.LaserType.Secondary, true);
			SetLasersOfType (baseLaserScript.LaserType.Tertiary, true);
		}
	}

	IEnumerator hitLaserBlock()
	{
		if (!isFirstLaserHit) {
			// With power active, hits register at most every 0.15 s and count both a laser pick
			// and a touch pick. For example, hits at 1.00 s and 1.16 s both pass, but a hit at
			// 1.10 s would not.
			if (PickaxePowerController.IsActive && Time.time - lastLaserBlockHit > 0.15f) {
				GameData.laserPick ();
				GameData.touchPick ();
				lastLaserBlockHit = Time.time;
				yield return null;
			}
			// A plain touch pick needs a 0.3 s gap. Right after the powered branch resets
			// lastLaserBlockHit and yields one frame, this check fails, so a powered hit does not
			// also count here.
			if(Time.time - lastLaserBlockHit > 0.3f){
				GameData.touchPick ();
				lastLaserBlockHit = Time.time;
			}
		} else {
			// First hit of a firing waits 0.25 s before enabling hits. Frames tapped in that
			// window start their own coroutines, which also see the flag still true and only wait.
			yield return new WaitForSeconds (0.25f);
			isFirstLaserHit = false;
		}

		yield return null;
	}

	IEnumerator startPickaxePower()
	{
		//While the fade is out occuring.
		pauseBeforePickaxePower = true;
		// A brief 0.1 s white flash, during which pauseBeforePickaxePower stops aiming.
		FadeGUI.FadeIn (0.1f, Color.white);
		AudioManager.Play (ppActiveAudioClip, 0f);
		yield return new WaitForSeconds (0.1f);

		FadeGUI.FadeOut (0.5f);
		SetActivePowerPitch (true);
		pauseBeforePickaxePower = false;

		// The shake's fade-in and fade-out each take half the power duration.
		EZCameraShake.CameraShaker.Instance.ShakeOnce (3f, 16.29f, PickaxePowerController.CurrentDuration/2, PickaxePowerController.CurrentDuration/2, 
			new Vector3(0.4f,0.15f,0), new Vector3(0,0,0));

		yield return new WaitForSeconds (0.5f);
		// Forces levelTwoTexture whatever level texture was set before, then adds the extra beams
		// about 0.6 s after the Active event.
		SetLaserTexture (levelTwoTexture);
		SetLasersOfType (baseLaserScript.LaserType.Secondary, true);
		SetLasersOfType (baseLaserScript.LaserType.Tertiary, true);
	}

	IEnumerator endPickaxePower()
	{
		AudioManager.Play (ppEndAudioClip, 0.5f);
		FadeGUI.FadeInWithHold (0.5f, 1, Color.white);
		// Powered beams, pitch and texture revert 1.5 s after the End event.
		yield return new WaitForSeconds (1.5f);
		SetActivePowerPitch (false);
		SetLasersOfType (baseLaserScript.LaserType.Secondary, false);
		SetLasersOfType (baseLaserScript.LaserType.Tertiary, false);
		SetLaserTexture (defaultTexture);
	}

	#endregion

	#region laser


	void TurnLasers(bool turnOn)
	{
		if (turnOn)
			TurnLasersOn ();
		else {
			// Collapsing uses the start marker of the same index, so each start array needs at
			// least as many entries as its end array.
			for (int i = 0; i < centerLaserEndPosObject.Length; i++)
				centerLaserEndPosObject [i].transform.localPosition = centerLaserStartPosObject[i].transform.localPosition;

			for (int i = 0; i < leftLaserEndPosObject.Length; i++)
				leftLaserEndPosObject [i].transform.localPosition = leftLaserStartPosObject[i].transform.localPosition;

			for (int i = 0; i < rightLaserEndPosObject.Length; i++) 
				rightLaserEndPosObject [i].transform.localPosition = rightLaserStartPosObject[i].transform.localPosition;

		}
	}

	/// <summary>
	/// Animates the laser start at pickaxe and expands outward.
	/// </summary>
	void TurnLasersOn()
	{
		if (!centerLaserOn) {
			// Each frame moves every marker Time.deltaTime*5 of its remaining distance, for
			// example 1/12 at 60 fps, so it closes in geometrically. The check below relies on
			// Vector3 ==, which treats nearly equal vectors as equal.
			for(int i = 0; i < centerLaserEndPosObject.Length; i++)
				centerLaserEndPosObject [i].transform.localPosition = Vector3.Lerp (centerLaserEndPosObject [i].transform.localPosition, centerLaserEndExtended, Time.deltaTime * 5f);

			// Only the last center marker is tested, and the sides start growing once it arrives.
			if (centerLaserEndPosObject [centerLaserEndPosObject.Length - 1].transform.localPosition == centerLaserEndExtended) {
				centerLaserOn = true;
			}

		} else {
			if(!initAudioPlayed){
				AudioManager.Play (initLasersAudioClip, 0.1f);
				initAudioPlayed = true;
			}
			// The right array is indexed with the left array's length, so both need the same size.
			for(int i = 0; i < leftLaserEndPosObject.Length; i++){
				leftLaserEndPosObject [i].transform.localPosition = Vector3.Lerp (leftLaserEndPosObject [i].transform.localPosition, leftLaserEndExtended, Time.deltaTime * 5f);
				rightLaserEndPosObject [i].transform.localPosition = Vector3.Lerp (rightLaserEndPosObject [i].transform.localPosition, rightLaserEndExtended, Time.deltaTime * 5f);
			}

			if (rightLaserEndPosObject[rightLaserEndPosObject.Length - 1].transform.localPosition == rightLaserStartPosObject[rightLaserStartPosObject.Length - 1].transform.localPosition) {
				areLasersOn = true;
				return;
			}
		}
	}
	#endregion
}
