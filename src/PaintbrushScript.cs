/*
 * Adds paint splats to a paintbrush pickaxe. Each swing pick plays a splat sound and spawns a
 * splat at a fixed position in the current level's color. While the pickaxe power is active, each
 * touch or swing pick also raycasts from the cursor and spawns a splat where the ray lands. The
 * splatter manager is spawned in Start and destroyed in OnDestroy, and particle colors follow
 * PickaxeUpgraded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SplatterSystem;
using UnityEngine.UI;

public class PaintbrushScript : MonoBehaviour {

	[SerializeField]
	GameObject splatterMeshSystem;
	[SerializeField]
	AudioClip[] splatEffects;
	[SerializeField]
	AudioClip introSplatClip;

	/// <summary>
	/// Shared raycast result. When a later ray misses, aimPoint keeps the last hit point.
	/// </summary>
	RaycastHit hit;

	[SerializeField]
	private Color[] colorLevels;

	[SerializeField]
	ParticleSystem[] paintParticleSystem;

	[SerializeField]
	SplatterSystem.SplatterSettings swingSplatSettings;

	[SerializeField]
	AudioClip[] magicPaintHits;

	SplatterSystem.MeshSplatterManager splatManager;
	GameObject splatManagerReference;

	Vector3 aimPoint;

	Camera mainCameraReference;



	/// <summary>
	/// Fixed spawn position for swing splats.
	/// </summary>
	Vector3 swingEndPositionLocationSplat = new Vector3 (-1.01f, -1.82f, -0.01f);

	// Use this for initialization
	void Start()
	{
		mainCameraReference = Camera.main;

		PickaxePowerController.PickaxePowerEvent += CheckPowerState;
		PickaxeController.PickaxeUpgraded += UpdatePaintParticleColors;
		GameData.SwingPickEvent += BurstPaint;

		splatManagerReference = Instantiate (splatterMeshSystem);
		splatManager = splatManagerReference.GetComponent<MeshSplatterManager> ();

		UpdatePaintParticleColors ();
	}

	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPowerState;
		PickaxeController.PickaxeUpgraded -= UpdatePaintParticleColors;
		GameData.SwingPickEvent -= BurstPaint;
		// Removing a handler that was never added to a C# event does nothing, so these lines also
		// cover destruction mid-power.
		GameData.TouchPickEvent -= SpawnSplatEffect;
		GameData.SwingPickEvent -= SpawnSplatEffect;
		Destroy (splatManagerReference);
	}

	private void BurstPaint(double arg1, string arg2, bool arg3, double arg4)
	{
		AudioManager.Play (splatEffects [Random.Range (0, splatEffects.Length)], 0);
		splatManager.Spawn (swingSplatSettings, swingEndPositionLocationSplat, null, GetColorForCurrentLevel ());

	}

	private void CheckPowerState(PickaxePowerController.PowerState pState)
	{
		if (pState == PickaxePowerController.PowerState.Active) {
			StartCoroutine (InitEffect ());
		} else if (pState == PickaxePowerController.PowerState.End) {
			StartCoroutine (EndEffect ());
		}
	}

	void SpawnSplatEffect(double arg1, string arg2, bool arg3, double arg4)
	{

		// On a miss, aimPoint keeps the previous hit, or the origin before any hit.
		if (Physics.Raycast (mainCameraReference.ScreenPointToRay (Input.mousePosition), out hit, 100)) {
			aimPoint = hit.point;
		}
		splatManager.Spawn(aimPoint);

		AudioManager.Play(magicPaintHits[Random.Range(0, magicPaintHits.Length)], 0);
		AudioManager.Play(splatEffects[Random.Range(0, splatEffects.Length)], 0);
	}

	IEnumerator InitEffect()
	{
		
		// Subscribed at once, so cursor splats begin before the 1.5 s intro burst.
		GameData.TouchPickEvent += SpawnSplatEffect;
		GameData.SwingPickEvent += SpawnSplatEffect;
		yield return new WaitForSeconds(1.5f);
		AudioManager.Play(introSplatClip, 0f);
		Vector3 initialPosition = new Vector3 (0,0,0);
		// Five splats at the origin form the intro burst.
		splatManager.Spawn (initialPosition);
		splatManager.Spawn (initialPosition);
		splatManager.Spawn (initialPosition);
		splatManager.Spawn (initialPosition);
		splatManager.Spawn (initialPosition);

	}

	IEnumerator EndEffect()
	{
		GameData.TouchPickEvent -= SpawnSplatEffect;
		GameData.SwingPickEvent -= SpawnSplatEffect;
		yield return new WaitForSeconds (1);

	}

	Color GetColorForCurrentLevel()
	{
		// The wrapped level maps to colorLevels[level - 1]. Level 9 instead picks a random entry
		// on each call, and a level past the array length yields the default Color.
		int adjustedLevel = PickaxeController.GetWrapAroundLevelForGlow (PickaxeController.GetLevel (Pickaxe.PaintBrush));
		Color glowColor = new Color ();

		if (colorLevels.Length >= adjustedLevel) {
			if (adjustedLevel == 9) {
				return colorLevels [Random.Range (0, colorLevels.Length)];
			} else {
				glowColor = colorLevels [adjustedLevel - 1];
			}

		}
		return glowColor;

	}

	private void UpdatePaintParticleColors()
	{
		// Each system gets its own GetColorForCurrentLevel call, so at level 9 their colors can
		// differ.
		for (int i = 0; i < paintParticleSystem.Length; i++)
			paintParticleSystem[i].startColor = GetColorForCurrentLevel ();
	}

}
