/*
 * Drives the torch pickaxe's flame, smoke and on-fire particles and their sounds. Flame and smoke
 * burn only outside the Ocean and Moon biomes, are put out or relit when the biome changes, and
 * turn blue at torch level 7 or above. Each touch or swing pick has a small chance to trigger the
 * pickaxe power. While that power is Active, the torch shows bubbles in the Ocean and fire
 * elsewhere. Every emission rate switches between zero and the rates captured at Start.
 */
using UnityEngine;
using System.Collections;

public class TorchPickaxeScript : MonoBehaviour {
	/// <summary>
	/// Chance per pick event: 0.015 means about 1.5 in 100 picks trigger the power.
	/// </summary>
	private float TorchChanceOnFireTouchPick = 0.015f; // 0.0 0% chance. 1.0 100% chance


	[SerializeField]
	private AudioSource AudioSource;
	[SerializeField]
	private AudioClip FireOut;
	
	[SerializeField]
	private ParticleSystem TorchFire;
	
	[SerializeField]
	private ParticleSystem TorchFireSmoke;
	
	[SerializeField]
	private Material regularFire;
	
	[SerializeField]
	private Material blueFire;
	
	[SerializeField]
	private ParticleSystem onFireBubbles;
	
	[SerializeField]
	private ParticleSystem onFireRegular;
	
	[SerializeField]
	private AudioClip onFireClip;
	
	[SerializeField]
	private AudioClip onBubblesClip;
	
	private float flameEmitRate, smokeEmitRate, bubbleEmitRate, fireEmitRate;

	private ParticleSystem.EmissionModule tempModule;


	void Start()
	{
		// The inspector rates must be read before ResetTorchEmission zeroes them, because these
		// are the values later restored.
		flameEmitRate = TorchFire.emission.rate.constantMax;
		smokeEmitRate = TorchFireSmoke.emissionRate;
		bubbleEmitRate = onFireBubbles.emissionRate;
		fireEmitRate = onFireRegular.emissionRate;

		if (BiomeController.CurrentBiome.biomeLocation != Biomes.Ocean && BiomeController.CurrentBiome.biomeLocation != Biomes.Moon) 
		{
			AudioManager.Play (ResourceManager.AudioLabel.TorchFire, 1f);
			StartCoroutine (DelayLightTorch ());
		}

		ResetTorchEmission ();

		BiomeController.BiomeChange += OnBiomeChange;
		PickaxeController.PickaxeUpgraded += CheckPickaxeLevel;
		PickaxePowerController.PickaxePowerEvent += CheckPowerState;
		GameData.TouchPickEvent += CheckPickEvent;
		GameData.SwingPickEvent += CheckPickEvent;

		// Applied once at start, so the material matches the current level without waiting for an
		// upgrade event.
		CheckPickaxeLevel ();
	}

	void CheckPickEvent(double picks, string picksStr, bool critical, double blkDmg)
	{
		// Rolls only while the power is neither Active nor in Cooldown, so a running or recovering
		// power is not retriggered.
		if (PickaxePowerController.CurrentPowerState != PickaxePowerController.PowerState.Cooldown &&
		    PickaxePowerController.CurrentPowerState != PickaxePowerController.PowerState.Active)
		{
			double value = ResourceManager.rand.NextDouble ();
			if (value <= TorchChanceOnFireTouchPick) {
				PickaxePowerController.SetState (PickaxePowerController.PowerState.Active);
			}
		}
	}
	
	/// <summary>
	/// Any state other than Active, including End and Cooldown, stops both on-fire effects.
	/// </summary>
	void CheckPowerState(PickaxePowerController.PowerState powerState)
	{
		if (powerState == PickaxePowerController.PowerState.Active) 
		{
			
			if (BiomeController.CurrentBiome.biomeLocation == Biomes.Ocean) 
			{
				AudioManager.Play(onBubblesClip, 0f);
				onFireBubbles.emissionRate = bubbleEmitRate;
			} 
			else 
			{
				AudioManager.Play(onFireClip, 0f);
				onFireRegular.emissionRate = fireEmitRate;
			}
		}
		else
		{
			onFireRegular.emissionRate = 0;
			onFireBubbles.emissionRate = 0;
		}
	}
	
	void CheckPickaxeLevel()
	{
		if(PickaxeController.ActivePickaxe == Pickaxe.Torch && PickaxeController.GetLevel(Pickaxe.Torch) >= 7)
		{
			TorchFire.GetComponent<Renderer>().material = blueFire;
		}
		else
		{
			TorchFire.GetComponent<Renderer>().material = regularFire;
		}
	}

	void OnBiomeChange()
	{
		if (BiomeController.CurrentBiome.biomeLocation == Biomes.Ocean ||
		    BiomeController.CurrentBiome.biomeLocation == Biomes.Moon) {
			// The rate check means the fire-out sound plays only when a lit torch is put out, not
			// on every move between Ocean and Moon.
			if (TorchFire.emissionRate > 0) {
				AudioSource.PlayOneShot (FireOut);	
				ResetTorchEmission ();
			}
		} else if (TorchFire.emissionRate == 0) {
			StartCoroutine (DelayLightTorch ());
		}
	}


	void OnDestroy(){
		BiomeController.BiomeChange -= OnBiomeChange;
		PickaxeController.PickaxeUpgraded -= CheckPickaxeLevel;
		PickaxePowerController.PickaxePowerEvent -= CheckPowerState;
		GameData.TouchPickEvent -= CheckPickEvent;
		GameData.SwingPickEvent -= CheckPickEvent;
	}





	void ResetTorchEmission()
	{
		TorchFire.emissionRate = 0;
		TorchFireSmoke.emissionRate = 0;
		onFireBubbles.emissionRate = 0;
		onFireRegular.emissionRate = 0;
	}

	IEnumerator DelayLightTorch()
	{
		AudioManager.Play (ResourceManager.AudioLabel.TorchFire, 1f);
		yield return new WaitForSeconds (1f);
		TorchFire.emissionRate = flameEmitRate;
		TorchFireSmoke.emissionRate = smokeEmitRate;
	}
}
