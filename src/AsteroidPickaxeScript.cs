/*
 * Summons a series of asteroid mobs each time the pickaxe power turns Active. It plays a sound,
 * waits one second, then summons AsteroidToSpawn asteroids one at a time with a fixed pause
 * between them. Start subscribes to PickaxePowerController.PickaxePowerEvent and OnDestroy
 * unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsteroidPickaxeScript : MonoBehaviour 
{
    [SerializeField] private int AsteroidToSpawn;
    [SerializeField] private float DelayBetweenAsteroidInSeconds;
    [SerializeField] private AudioClip asteroidSummon;
    private WaitForSeconds asteroidMidSummonDelay;
	void Start ()
    {
        // The pause is built once and reused, so changing DelayBetweenAsteroidInSeconds after
        // Start has no effect.
        asteroidMidSummonDelay = new WaitForSeconds(DelayBetweenAsteroidInSeconds);
        PickaxePowerController.PickaxePowerEvent += (CheckPowerEvent);
    }


    private void OnDestroy()
    {
        PickaxePowerController.PickaxePowerEvent -= (CheckPowerEvent);
    }

    private void CheckPowerEvent(PickaxePowerController.PowerState pState)
    {
        if (pState == PickaxePowerController.PowerState.Active)
        {
            StartCoroutine(spawnAsteroid());
        }
    }

	private IEnumerator spawnAsteroid ()
	{
        AudioManager.Play(asteroidSummon);
		yield return new WaitForSeconds(1.0f);
		// Example: with 3 asteroids and a 0.5 second pause, they appear 1, 1.5 and 2 seconds after
		// the sound.
		for (int i = 0; i < AsteroidToSpawn; i++)
		{
			MobControllerNew.SummonMob (MobType.Asteroid, 1);
			yield return asteroidMidSummonDelay;
		}
	}
}
