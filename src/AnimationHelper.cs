using UnityEngine;

/// <summary>
/// Relays an animation's events: event i plays sound i.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
    public AudioClip[] eventSounds;

    public void OnAnimationEvent(int index)
    {
        if (index >= 0 && index < eventSounds.Length && eventSounds[index] != null)
        {
            AudioManager.Play(eventSounds[index], 0);
        }
    }
}
