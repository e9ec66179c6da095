/*
 * On start, waits a configurable delay before playing the anvil animation. Separate public hooks
 * shake the camera once and run an optional end callback that other code assigns.
 */
using System;
using System.Collections;
using UnityEngine;

public class MagicalAnvilEffect : MonoBehaviour
{
    public float DelaySecondsAnimation;
    public Animation AnvilAnimation;
    public Action AnimationEndCallback;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(delayPlay());
    }

    IEnumerator delayPlay()
    {
        yield return new WaitForSeconds(DelaySecondsAnimation);
        AnvilAnimation.Play();
    }

    public void CameraShake()
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 30.29f, .5f, .5f, new Vector3(.37f, .15f, 0), new Vector3(0, 0, 0));
    }

    public void Callback()
    {
        // Skips silently when no callback has been assigned.
        if (AnimationEndCallback != null)
            AnimationEndCallback();
    }
}
