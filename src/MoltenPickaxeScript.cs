/*
 * Runs a molten-pickaxe power effect and keeps its glow sprite matched to the pickaxe level. On
 * the Active power state, a coroutine shakes the camera, plays a quake sound, waits 1 s and turns
 * off swing tracking. It then raises the spikes one per second, each with a sound and shake, and
 * zeroes the power duration. On End, CleanUp sinks and hides each spike and turns swing tracking
 * back on. PickaxeUpgraded refreshes the sprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class MoltenPickaxeScript : MonoBehaviour
{

	public AudioClip StartUpEarthQuake;
	public AudioClip SpikeEffect; 
	public GameObject[] SpikeGameObject;

	public SpriteRenderer GlowingMoltenSpriteRenderer;
	public Sprite[] GlowingMoltenSpriteLevels;
	private static System.Action avs;

	// Use this for initialization
	void Start ()
	{
		PickaxePowerController.PickaxePowerEvent += CheckPowerEvent;
		PickaxeController.PickaxeUpgraded += UpdateMoltenSprite;
		UpdateMoltenSprite ();
	}

	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPowerEvent;
		PickaxeController.PickaxeUpgraded -= UpdateMoltenSprite;
		// Swing tracking is restored here as well, because the spike sequence turns it off and
		// otherwise only CleanUp's tween callbacks turn it back on.
		PickaxeScript.ShouldTrackSwinging = true;
	}

	void CheckPowerEvent(PickaxePowerController.PowerState pState)
	{
		if (pState == PickaxePowerController.PowerState.Active) {
			StartCoroutine (StartVolcanicSpikeExplosion ());
		} else if (pState == PickaxePowerController.PowerState.End) {
			CleanUp ();
		}
	}

	IEnumerator StartVolcanicSpikeExplosion()
	{
		//Play starting SFX
		//Animate Ground starting off.
		
		EZCameraShake.CameraShaker.Instance.ShakeOnce (1f, 10f, 2f, 0.1f, 
			new Vector3(0.4f,0.15f,0), new Vector3(0,0,0));

		AudioManager.Play (StartUpEarthQuake, 0f);
		//Before Spikes
		yield return new WaitForSeconds (1f);
		PickaxeScript.ShouldTrackSwinging = false;
		foreach (GameObject spike in SpikeGameObject) {
			spike.SetActive (true);
			
			// Fixed local Y for a raised spike; x and z keep their scene values.
			spike.transform.localPosition = new Vector3(spike.transform.localPosition.x, -0.2753752f, spike.transform.localPosition.z);
			AudioManager.Play (SpikeEffect, 0f);
			EZCameraShake.CameraShaker.Instance.ShakeOnce (5f, 16f, 0.5f, 0.1f, new Vector3 (0.4f, 0.15f, 0), new Vector3 (0, 0, 0));

			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds (1);
		
		//Reset Duration after last spike.
		PickaxePowerController.CurrentDuration = 0;
		
	}

	void CleanUp()
	{
		foreach(GameObject spike in SpikeGameObject){
			// Each spike gets its own tween, and each completion sets ShouldTrackSwinging true, so
			// tracking is back on after the first tween finishes.
			LeanTween.moveLocalY (spike, -3f, 1f).setOnComplete ( () => {
				spike.SetActive(false);
				PickaxeScript.ShouldTrackSwinging = true;
			});
		}


	}

	private void UpdateMoltenSprite()
	{
		// The wrapped level is shifted to a zero-based index, so wrapped level 3 picks sprite 2.
		// Indices past the array leave the sprite unchanged.
		int adjLevel = PickaxeController.GetWrapAroundLevelForGlow (PickaxeController.GetLevel (Pickaxe.Molten)) -1;

		if (GlowingMoltenSpriteLevels.Length > adjLevel) {
			GlowingMoltenSpriteRenderer.sprite = GlowingMoltenSpriteLevels [adjLevel];
		}
	}
}
