using UnityEngine;

/// <summary>
/// Sits on a biome transition effect prefab. BiomeEffectController waits StartUpTime before it
/// switches the biome (the screen is covered by then), then DelayBeforeDestroy before it removes
/// the effect.
/// </summary>
public class BiomeEffectTransitionChild : MonoBehaviour
{
	public float StartUpTime = 1f;
	public float DelayBeforeDestroy = 1f;
}
