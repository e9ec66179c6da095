/*
 * While the pickaxe power is Active, fills the block stack with random blocks drawn from every
 * block type in all biome definitions. After clearing the stack and waiting one second, it plays
 * summon sounds, dims the light, flashes white and shakes the camera. It then pushes one random
 * block at once and another on each block change. End or destruction unsubscribes, clears the
 * stack and restores the light.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class YoggPickaxeScript : MonoBehaviour {
	[SerializeField]
	private AudioClip startSummonEffect;

	[SerializeField]
	private AudioClip startPortalEffect;

	[SerializeField]
	private AudioClip startEarthQuakeEffect;

	/// <summary>
	/// Keyed by block type, so a type that appears in several biomes is kept only once; the list
	/// mirrors the keys in insertion order for indexed random picks.
	/// </summary>
	private Dictionary<BlockIndex, Block> ListOfAllBlocks = new Dictionary<BlockIndex, Block>();
	private List<BlockIndex> ListOfAllBlockIndex = new List<BlockIndex>();

	// Use this for initialization
	void Start () {
		PickaxePowerController.PickaxePowerEvent += CheckPickaxePowerState;
	}

	void CheckPickaxePowerState(PickaxePowerController.PowerState pState)
	{
		if (pState == PickaxePowerController.PowerState.Active) {
			StartCoroutine(StartYoggEffect());
		} else if (pState == PickaxePowerController.PowerState.End) {
			MasterLightScript.Instance.FadeLightIntensity (0.75f, 1f, false);
			ResetPower();
		}
	}

	IEnumerator StartYoggEffect()
	{
		BlockLevelManager.ClearBlockStack (false);
		yield return new WaitForSeconds (1f);
		AudioManager.Play (startPortalEffect, 0f);
		AudioManager.Play (startSummonEffect, 0f);
		AudioManager.Play (startEarthQuakeEffect, 0f);
		MasterLightScript.Instance.FadeLightIntensity (1f, .75f, false);
		FadeGUI.FadeInWithHold (.1f, .5f, Color.white);
	
		EZCameraShake.CameraShaker.Instance.ShakeOnce (1f, 5f, 1, .5f, new Vector3(.4f, .15f, 0f), new Vector3(0f, 0f, 0f));

		ListOfAllBlocks.Clear ();
		ListOfAllBlockIndex.Clear ();

		foreach (Dictionary<BlockIndex, Block> underWorldBlocks in GameBalance.gameBalance.BiomeDef.Values) {
			foreach (Block block in underWorldBlocks.Values) {		
				// Runic blocks are left out of the pool.
				if (block.BlockType != BlockIndex.Runic && !ListOfAllBlocks.ContainsKey (block.BlockType)) {
					ListOfAllBlocks.Add (block.BlockType, block);
					ListOfAllBlockIndex.Add (block.BlockType);
				}
			}
		}

		AddRandomBlockToStack ();
		BlockLevelManager.Instance.BlockChange += AddRandomBlockToStack;
	}

	void AddRandomBlockToStack()
	{
		// Integer Random.Range excludes the max, so indices run from 0 to Count-1; the dictionary
		// and the list have the same count because they are cleared and filled together.
		BlockLevelManager.AddBlocksToStack (ListOfAllBlockIndex [UnityEngine.Random.Range (0, ListOfAllBlocks.Count)], 1);
	}

	void ResetPower()
	{
		BlockLevelManager.Instance.BlockChange -= AddRandomBlockToStack;
		BlockLevelManager.ClearBlockStack (true);
	}

	void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPickaxePowerState;
		ResetPower ();
		if (MasterLightScript.Instance != null) {
			MasterLightScript.Instance.FadeLightIntensity (1f, 1f, false);
		}
	}
}
