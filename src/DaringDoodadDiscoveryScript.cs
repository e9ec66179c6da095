/*
 * Shows the doodad sprite through the shared image pulse and plays its start sound.
 */
using UnityEngine;

public class DaringDoodadDiscoveryScript : MonoBehaviour
{

	public Sprite DaringDoodadSprite;
	public AudioClip OnEffectStart;
	public static DaringDoodadDiscoveryScript Instance;

	void Awake ()
	{
		// ShowEffect reads this static reference, so it must run after Awake.
		Instance = this;
	}

	public static void ShowEffect ()
	{
		ResourceManager.imagePulse.ShowIndicatorSprite (Instance.DaringDoodadSprite);
		AudioManager.Play (Instance.OnEffectStart);
	}
}
