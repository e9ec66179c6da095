/*
 * Runs a leaf burst while the pickaxe power is active. On Active it tints the leaf particles by
 * pickaxe level and shakes the camera. After two seconds it shows the particles, swaps in the
 * branch material and, during the Harvest season, summons leaf mobs. On End it reverts after five
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class LeafPickaxeScript : MonoBehaviour 
{
    public GameObject LeafParticleEffect;

    public Renderer ThisRenderer;
    public Material OldMaterial;

    public Material BranchMaterial;
    public Material LeafParticleMaterial;

    public int LeafMobCountToSpawn;

    public Texture[] LeafColorLevels;

    public AudioClip LeafExplosionSoundEffect;
    public AudioClip EarthquakeRumble;

	private void Start()
	{
		PickaxePowerController.PickaxePowerEvent += CheckPickaxePowerState; 
	}
	
	private void OnDestroy()
	{
		PickaxePowerController.PickaxePowerEvent -= CheckPickaxePowerState;
	}

	private void CheckPickaxePowerState(PickaxePowerController.PowerState pState)
	{
		if(pState == PickaxePowerController.PowerState.Active)
		{
            UpdateLeafColors();

            StartCoroutine(delayStartEffect());
		}
		else if(pState == PickaxePowerController.PowerState.End)
		{
			StartCoroutine(cleanUp());
		}
	}

    private void UpdateLeafColors()
    {
        // Level modulo 10 picks the texture, so level 23 uses index 3; an array shorter than that
        // leaves the current texture in place.
        int colorIndex = (PickaxeController.GetLevel(PickaxeController.ActivePickaxe) % 10);

        if (LeafColorLevels.Length > colorIndex)
        {
            LeafParticleMaterial.mainTexture = LeafColorLevels[colorIndex];
        }
    }

    private IEnumerator delayStartEffect()
    {
        AudioManager.Play(EarthquakeRumble);

        EZCameraShake.CameraShaker.Instance.ShakeOnce(1f, 5f, 4f, 0.5f,new Vector3(0.4f,0.15f,0f),new Vector3(0,0,0));

        yield return  new WaitForSeconds(2f);

        AudioManager.Play(LeafExplosionSoundEffect);

        LeafParticleEffect.SetActive(true);

        // Saved here so cleanUp can put the original material back.
        OldMaterial = ThisRenderer.material;
        ThisRenderer.material = BranchMaterial;

        if (GameData.ACTIVE_SEASON == SpecialEvent.Harvest)
        {
            for (int i = 0; i < LeafMobCountToSpawn; ++i)
            {
                MobControllerNew.SummonMob(MobType.Leaf);

                // Spawns are spaced half a second apart.
                yield return new WaitForSeconds(.5f);
            }
        }
    }

    private IEnumerator cleanUp()
	{
        // Waits five seconds after End; the null check covers the particle object being destroyed
        // during that wait.
        yield return new WaitForSeconds(5f);

        if(LeafParticleEffect == null)
            yield break;

        LeafParticleEffect.SetActive(false);

		ThisRenderer.material = OldMaterial;

		yield return null;
	}

}
