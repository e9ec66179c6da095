/*
 * Manages biome visual effects through a singleton set in Awake, which the static methods need. On
 * each BiomeController.BiomeChange it swaps the ambient effect prefab loaded from Resources and
 * updates gravity. Its transition coroutines spawn a prefab, call back after the prefab's start-up
 * delay, then destroy it.
 */
using UnityEngine;
using System.Collections;

public class BiomeEffectController : MonoBehaviour
{
	public static BiomeEffectController Instance;
	public GameObject CreepParticleSystem;
	GameObject CurrentBiomeEffect;
	
	WaitForSeconds ParticleDelayForDeletion = new WaitForSeconds (1f);
		
	public bool HasCurrentTransition { get { return (null != BiomeTransitionEffect); } }

	GameObject BiomeTransitionEffect;
	// Use this for initialization
	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		BiomeController.BiomeChange += OnBiomeChange;
	}

	void OnDestroy ()
	{
		BiomeController.BiomeChange -= OnBiomeChange;
	}

	void OnBiomeChange ()
	{
		var nextEffect = Resources.Load ("Biomes/" + BiomeController.CurrentBiome.biomeLocation + "/BiomeEffect") as GameObject;
		if (CurrentBiomeEffect != null) 
		{
			Destroy (CurrentBiomeEffect);
		}
		if (nextEffect != null) CurrentBiomeEffect = Instantiate (nextEffect) as GameObject;
		GameData.UpdateGravity ();
	}

	System.Collections.IEnumerator SpawnBiomeTransitionEffect (Biomes biomeToChange, System.Action callBack, bool isUnlock = false)
	{
		// While a transition runs, further non-unlock requests return at once and their callback
		// is never called; unlock requests skip this check.
		if (null != BiomeTransitionEffect && !isUnlock)
		{
			yield break;
		}

		var nextEffect = Resources.Load ("Biomes/" + biomeToChange + "/TransitionEffect") as GameObject;
		// The flag takes the loaded prefab, so when it is missing and the Plain fallback is used,
		// HasCurrentTransition stays false.
		BiomeTransitionEffect = nextEffect;
		if (nextEffect == null)
		{
			Debug.LogError("Biome needs a transition!!!");
			nextEffect = Resources.Load ("Biomes/" + Biomes.Plain + "/TransitionEffect") as GameObject;
		}

		nextEffect = Instantiate (nextEffect) as GameObject;

		// The prefab must carry BiomeEffectTransitionChild, which supplies both delays.
		BiomeEffectTransitionChild biomeEffectChildScript = nextEffect.GetComponent<BiomeEffectTransitionChild>();

		yield return new WaitForSeconds (biomeEffectChildScript.StartUpTime);

		if (null != callBack)
		{
			callBack ();
		}

		yield return new WaitForSeconds (biomeEffectChildScript.DelayBeforeDestroy);

		Destroy (nextEffect);

		BiomeTransitionEffect = null;
	}

	public static void TransitionEffect (Biomes biomeToChange, System.Action callBack, bool isUnlock = false)
	{
		Instance.StartCoroutine (Instance.SpawnBiomeTransitionEffect (biomeToChange, callBack, isUnlock));
	}

	public static void ExplodeCreepParticleSystem ()
	{
		if (GameData.gfxQualitySetting > 0)
			Destroy (Instantiate (Instance.CreepParticleSystem) as GameObject, 5f);
	}
}
