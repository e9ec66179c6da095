/*
 * Handles the trident pickaxe's visuals and power. Its particle systems emit at 50 only when the
 * trident is the active pickaxe at a level divisible by 9. While the power is Active, gravity
 * drops to 2.45, a quarter of 9.8, and the ocean biome effect is spawned if none exists yet.
 */
using UnityEngine;

public class TridentPickaxeEffect : MonoBehaviour {
	[SerializeField]
	private ParticleSystem[] tridentPickaxeParticleSystems;
	private GameObject oceanEffect;

	void Start()
	{
		PickaxeController.PickaxeUpgraded += CheckForParticleSystem;
		PickaxePowerController.PickaxePowerEvent += CheckPowerState;
		CheckForParticleSystem ();
	}

	void OnDestroy()
	{
		PickaxeController.PickaxeUpgraded -= CheckForParticleSystem;
		PickaxePowerController.PickaxePowerEvent -= CheckPowerState;
	}

	void CheckPowerState(PickaxePowerController.PowerState powerState)
	{
		if (powerState == PickaxePowerController.PowerState.Active) {
			if(ResourceManager.OceanBiomeEffect == null)
			{
				ResourceManager.OceanBiomeEffect = Instantiate(Resources.Load("Biomes/Ocean/BiomeEffect")) as GameObject;
			}

			GameData.CurrentPickaxeGravity = 2.45f;
			GameData.UpdateGravity();
		} else if (powerState == PickaxePowerController.PowerState.End) {
			GameData.CurrentPickaxeGravity = 9.8f;
			GameData.UpdateGravity();
		}
	}

	void CheckForParticleSystem()
	{
		// The modulo check passes at levels 0, 9, 18 and so on, so reaching level 10 turns the
		// particles off again.
		if (PickaxeController.ActivePickaxe == Pickaxe.Trident && PickaxeController.GetLevel(Pickaxe.Trident) % 9 == 0)
		{
			for(int i = 0; i < tridentPickaxeParticleSystems.Length; i++)
			{
				tridentPickaxeParticleSystems[i].emissionRate = 50;
			}
		}
		else
		{
			for(int i = 0; i < tridentPickaxeParticleSystems.Length; i++)
			{
				tridentPickaxeParticleSystems[i].emissionRate = 0;
			}
		}
	}
}
