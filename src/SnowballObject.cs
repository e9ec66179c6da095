/*
 * Holds the snowball prefab's easing curve, throw sound and hit sound.
 */
using UnityEngine;

public class SnowballObject : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public AudioClip snowBallThrow;
    public AudioClip snowBallHit;
}
