using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds: by label (the clip Resources/Audio/&lt;label&gt;) or by clip, now or after
/// a delay, on a small pool of sources. Looping sounds take an interruptible source of their own
/// and give it back. Nothing plays while the player has audio off.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private const int OneShotSources = 8;
    private const int InterruptableSources = 4;

    private static AudioManager _instance;
    private static float globalPitch = 1f;

    private readonly List<AudioSource> oneShotPool = new List<AudioSource>();
    private readonly List<AudioSource> interruptablePool = new List<AudioSource>();
    private readonly HashSet<AudioSource> interruptableInUse = new HashSet<AudioSource>();
    private readonly Dictionary<ResourceManager.AudioLabel, AudioClip> labelClips = new Dictionary<ResourceManager.AudioLabel, AudioClip>();
    private int nextOneShot;

    /// <summary>
    /// The pitch of every source (time-bending pickaxes slow or speed the sound with time).
    /// </summary>
    public static float GlobalPitchSetting
    {
        get { return globalPitch; }
        set
        {
            globalPitch = value;
            if (_instance != null)
            {
                _instance.ApplyPitch();
            }
        }
    }

    private void Awake()
    {
        _instance = this;
        for (int i = 0; i < OneShotSources; i++)
        {
            oneShotPool.Add(gameObject.AddComponent<AudioSource>());
        }
        for (int i = 0; i < InterruptableSources; i++)
        {
            interruptablePool.Add(gameObject.AddComponent<AudioSource>());
        }
        ApplyPitch();
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void ApplyPitch()
    {
        foreach (AudioSource source in oneShotPool)
        {
            source.pitch = globalPitch;
        }
        foreach (AudioSource source in interruptablePool)
        {
            source.pitch = globalPitch;
        }
    }

    public static void Play(ResourceManager.AudioLabel label, float delay = 0f)
    {
        if (_instance != null)
        {
            Play(_instance.ClipFor(label), delay);
        }
    }

    public static void Play(AudioClip clip, float delay = 0f)
    {
        if (_instance == null || clip == null || !GameData.audioEnabled)
        {
            return;
        }

        if (delay > 0f)
        {
            _instance.StartCoroutine(_instance.PlayAfter(clip, delay));
        }
        else
        {
            _instance.PlayNow(clip, 1f);
        }
    }

    /// <summary>
    /// A free interruptible source for a sound the caller starts, loops and stops itself, or null
    /// when all are taken. Give it back with ReturnInterruptableAudioSource.
    /// </summary>
    public static AudioSource GetInterruptableAudioSource()
    {
        if (_instance == null)
        {
            return null;
        }
        foreach (AudioSource source in _instance.interruptablePool)
        {
            if (!_instance.interruptableInUse.Contains(source))
            {
                _instance.interruptableInUse.Add(source);
                source.mute = !GameData.audioEnabled;
                return source;
            }
        }
        return null;
    }

    public static void ReturnInterruptableAudioSource(AudioSource source)
    {
        if (_instance == null || source == null)
        {
            return;
        }
        source.Stop();
        source.loop = false;
        source.clip = null;
        _instance.interruptableInUse.Remove(source);
    }

    /// <summary>
    /// Plays a clip at once at the given volume (1 is full).
    /// </summary>
    public void audioPlay(AudioClip clip, int volume)
    {
        if (clip != null && GameData.audioEnabled)
        {
            PlayNow(clip, volume);
        }
    }

    public void PlayRunicAdd()
    {
        Play(Resources.Load<AudioClip>("Audio/RunicAdd"));
    }

    public void PlayRunicRemove()
    {
        Play(Resources.Load<AudioClip>("Audio/RunicRemove"));
    }

    private AudioClip ClipFor(ResourceManager.AudioLabel label)
    {
        AudioClip clip;
        if (!labelClips.TryGetValue(label, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>("Audio/" + label);
            labelClips[label] = clip;
        }
        return clip;
    }

    private IEnumerator PlayAfter(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (GameData.audioEnabled)
        {
            PlayNow(clip, 1f);
        }
    }

    /// <summary>
    /// Takes the pool's sources in turn, so a new sound cuts off the oldest one.
    /// </summary>
    private void PlayNow(AudioClip clip, float volume)
    {
        AudioSource source = oneShotPool[nextOneShot];
        nextOneShot = (nextOneShot + 1) % oneShotPool.Count;
        source.Stop();
        source.clip = clip;
        source.volume = volume;
        source.pitch = globalPitch;
        source.Play();
    }
}
