/*
 * When PickaxePowerEvent reports the state chosen in the inspector, waits the set delay and then
 * hits the block level BlocksToExplode times, 0.025 s apart. The hits run inside a kill-feed
 * tracking window. For example, 40 blocks take about 1 s after the delay, and each new matching
 * event starts another run.
 */
using System.Collections;
using UnityEngine;

public class PickaxePowerBlockExplosionScript : MonoBehaviour {

    [SerializeField]
    int BlocksToExplode;
    [SerializeField]
    float secondsToWaitBeforeExplosion;
    [SerializeField]
    PickaxePowerController.PowerState PowerState;

    // Use this for initialization
    void Start ()
    {
        PickaxePowerController.PickaxePowerEvent += CheckPickaxePowerState;
    }

    void OnDestroy()
    {
        PickaxePowerController.PickaxePowerEvent -= CheckPickaxePowerState;
    }

    void CheckPickaxePowerState(PickaxePowerController.PowerState powerState)
    {
        if (powerState == PowerState)
        {
            StartCoroutine(delayBlockExplosion());
        }
    }

    IEnumerator delayBlockExplosion()
    {
        yield return new WaitForSeconds(secondsToWaitBeforeExplosion);
        // Kill-feed tracking brackets the whole run, starting before the first hit and stopping
        // after the last wait.
        BlockLevelManager.Instance.StartBlockKillFeedTracking();
        for (int i=0; i<BlocksToExplode; i++)
        {
            BlockLevelManager.Instance.BlockLevelHit(-1);
            // Wait 0.025 Seconds per block
            yield return new WaitForSeconds(0.025f);
        }
        BlockLevelManager.Instance.StopBlockKillFeedTracking();
    }
}
