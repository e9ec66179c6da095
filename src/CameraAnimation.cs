using System.Collections;
using EZCameraShake;
using UnityEngine;

/// <summary>
/// Camera shakes: a steady rumble while the fire pickaxe power burns, and short quakes.
/// </summary>
public class CameraAnimation : MonoBehaviour
{
    private const float FireShakeInterval = 0.5f;

    private Coroutine fireShake;

    /// <summary>
    /// Starts or stops the rumble; starting it again while it runs changes nothing.
    /// </summary>
    public void pickaxePowerFireShake(bool enable)
    {
        if (enable && fireShake == null)
        {
            fireShake = StartCoroutine(FireShake());
        }
        else if (!enable && fireShake != null)
        {
            StopCoroutine(fireShake);
            fireShake = null;
        }
    }

    private IEnumerator FireShake()
    {
        while (true)
        {
            if (CameraShaker.Instance != null)
            {
                CameraShaker.Instance.ShakeOnce(0.6f, 8f, 0.1f, FireShakeInterval, new Vector3(0.15f, 0.15f, 0f), new Vector3(0f, 0f, 1f));
            }
            yield return new WaitForSeconds(FireShakeInterval);
        }
    }

    /// <summary>
    /// One quake of that strength, fading in and out over the given seconds.
    /// </summary>
    public void TNTQuake(float magnitude, float duration)
    {
        if (CameraShaker.Instance != null)
        {
            CameraShaker.Instance.ShakeOnce(magnitude * 10f, 10f, duration, duration, new Vector3(1f, 1f, 0f), new Vector3(0f, 0f, 1f));
        }
    }
}
