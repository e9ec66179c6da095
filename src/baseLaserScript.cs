/*
 * Draws a beam with a LineRenderer from startPos to endPos and animates its width, sound pitch and
 * hit effect through a three-state cycle that other scripts drive with SetState. Each Update casts
 * a ray along the transform's forward axis to find the beam length, which sets the texture tiling
 * and decides whether the hit particles and light run. Start grows the width and pitch to their
 * maxima and then switches itself to Loop, and End shrinks both until the renderer is disabled.
 * Sound and the hit effect only apply to Primary lasers.
 */
using UnityEngine;

public class baseLaserScript : MonoBehaviour
{
    public float Width = 1.5f;
    public float Offset = 1.0f;
    /// <summary>
    /// An infinite value makes a missed ray measure its length as the distance from startPos to
    /// endPos.
    /// </summary>
    public float MaxLength = Mathf.Infinity;

    private float CurrentWidth;
    public Color StartColor;
    public Color EndColor;
    public Transform LaserHitEffect;
    public Material _Material;
    public bool MakeParticle;

    [SerializeField]
    private Transform startPos;
    [SerializeField]
    private Transform endPos;

    private bool isHit = false;
    public enum LaserType
    {
        Primary,
        Secondary,
        Tertiary
    }
    [SerializeField]
    public LaserType currentLaserType = LaserType.Primary;

    public AudioSource SoundEffect;
    private float MaxPitch = 1.0f;
    private float CurrentPitch = 0.0f;
    private float LightIntensity = 1.0f;

    public enum State
    {
        Start,
        Loop,
        End
    }
    /// <summary>
    /// Begins in End, so the first Update sees zero width and disables the renderer until
    /// SetState(State.Start) is called.
    /// </summary>
    State LaserState = State.End;

    private float NowLength;

    private Transform MakedEffect;
    private Light _Light;
    private GameObject _Effect;
    private LineRenderer _LineRenderer;

	private void Awake () {
		if (!((LineRenderer)base.transform.gameObject.GetComponent("LineRenderer")))
		{
		    base.gameObject.AddComponent<LineRenderer>();
		}
        // The hit effect is created only for a Primary laser without MakeParticle; with
        // MakeParticle, Update spawns LaserHitEffect at each hit instead.
        if (!MakeParticle && currentLaserType == LaserType.Primary)
        {
            MakedEffect = Instantiate(LaserHitEffect, base.transform.position, base.transform.rotation);
            _Effect = MakedEffect.gameObject;
            _Light = _Effect.GetComponentInChildren<Light>();
        }
        _LineRenderer = GetComponent<LineRenderer>();
        _LineRenderer.material = _Material;
        // Zero width keeps the beam invisible until the Start state grows it.
        _LineRenderer.SetWidth(0, 0);
        _LineRenderer.SetColors(StartColor, EndColor);
        // The default Physics.Raycast mask skips the Ignore Raycast layer, so the ray in Update
        // does not hit this object's own colliders.
        base.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
    }
    private void OnDestroy()
    {
        // The instantiated effect has no parent, so it must be destroyed by hand along with the
        // laser.
        if (MakedEffect != null)
            Destroy(MakedEffect.gameObject);
    }

    public void SetState(State signalState)
    {
        LaserState = signalState;
    }

    public void SetLaserType(Texture laserType)
    {
        // Replaces only the main texture on this renderer's material, keeping the colour and
        // scrolling set elsewhere.
        _LineRenderer.material.SetTexture("_MainTex", laserType);
    }
	
	// Update is called once per frame
	private void Update ()
    {
        RaycastHit hit;
        if (Physics.Raycast(base.transform.position, base.transform.forward, out hit, MaxLength))
        {
            isHit = true;
            NowLength = hit.distance;
            if (MakeParticle)
                Instantiate(LaserHitEffect, hit.point, hit.transform.rotation);
            else if (currentLaserType == LaserType.Primary)
            {
                if (endPos == null)
                    return;
                _Effect.transform.position = endPos.transform.position;
                _Effect.transform.rotation = hit.transform.rotation;
            }
        }
        else
        {
            isHit = false;
            // For example, a miss with MaxLength 20 gives a length of 20, while the default
            // infinite MaxLength uses the start-to-end distance.
            NowLength = float.IsInfinity(MaxLength) ? Vector3.Distance(startPos.position, endPos.position) : MaxLength;
        }
        ChildParticleCheck();

        switch (LaserState)
        {
            case State.Start:
                _LineRenderer.enabled = true;
                // Adds Width times deltaTime*10 each frame; with Width 1.5 at 50 fps that adds 0.3
                // per frame and reaches full width in five frames. Pitch rises by the same rule,
                // and SetSoundPitch clamps it to MaxPitch.
                CurrentWidth += Mathf.Lerp(0, Width, Time.deltaTime * 10);
                CurrentPitch += Mathf.Lerp(0, MaxPitch, Time.deltaTime * 10);
                LaserAudioMute(false);
                SetSoundPitch(CurrentPitch);
                _LineRenderer.startWidth = CurrentWidth;
                _LineRenderer.endWidth = CurrentWidth;
                if (CurrentWidth >= Width)
                {
                    CurrentWidth = Width;
                    LaserState = State.Loop;
                }
                break;
            case State.Loop:
                if (CurrentWidth != Width)
                {
                    if (CurrentWidth < Width)
                    {
                        // The added amount lies between CurrentWidth and Width, then is capped at
                        // Width; for instance 1.0 toward 2.0 with t 0.2 adds 1.2 and is capped at
                        // 2.0.
                        CurrentWidth += Mathf.Lerp(CurrentWidth, Width, Time.deltaTime * 10);
                        if (CurrentWidth >= Width)
                            CurrentWidth = Width;
                    }
                    else
                    {
                        CurrentWidth -= Mathf.Lerp(CurrentWidth, Width, Time.deltaTime * 10);
                        if (CurrentWidth <= Width)
                            CurrentWidth = Width;
                    }
                    _LineRenderer.startWidth = CurrentWidth;
                    _LineRenderer.endWidth = CurrentWidth;
                }
                break;
            case State.End:
                if (_LineRenderer.enabled == false)
                    return;
                // The frame after the width reaches zero, the particles and light are stopped and
                // the renderer is turned off.
                if (CurrentWidth <= 0)
                {
                    CurrentWidth = 0;
                    CurrentPitch = 0;
                    ChildParticleCheck();
                    _LineRenderer.enabled = false;
                }
                else
                {
                    CurrentWidth -= Mathf.Lerp(0, Width, Time.deltaTime * 10);
                    CurrentPitch -= Mathf.Lerp(0, MaxPitch, Time.deltaTime * 10);
                    if (CurrentPitch < 0)
                        CurrentPitch = 0;
                    SetSoundPitch(CurrentPitch);
                    if (CurrentWidth <= 0)
                    {
                        CurrentPitch = 0;
                        ChildParticleCheck();
                        // Audio is muted in the same frame the width reaches zero, one frame
                        // before the renderer is disabled.
                        LaserAudioMute(true);
                    }
                    _LineRenderer.startWidth = CurrentWidth;
                    _LineRenderer.endWidth = CurrentWidth;
                }
                break;
        }

        _LineRenderer.SetPosition(0, startPos.position);
        _LineRenderer.SetPosition(1, endPos.position);
        // Scrolls the texture along the beam in proportion to elapsed time and Offset.
        _LineRenderer.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 30 * Offset, 0));
        // Tiles the texture once per ten units of length, so a 25-unit beam repeats it 2.5 times,
        // and keeps the vertical scale.
        _LineRenderer.GetComponent<Renderer>().materials[0].mainTextureScale = new Vector2(NowLength / 10, _LineRenderer.GetComponent<Renderer>().materials[0].mainTextureScale.y);
	}

    public void SetSoundPitch(float pitch)
    {
        if (currentLaserType == LaserType.Primary)
            SoundEffect.pitch = Mathf.Clamp(pitch, 0, MaxPitch);
    }

    public void SetMaxSoundPitch(float pitch)
    {
        if (currentLaserType == LaserType.Primary)
            MaxPitch = pitch;
    }

    private void LaserAudioMute(bool mute)
    {
        if (currentLaserType == LaserType.Primary)
            SoundEffect.mute = mute;
    }

    /// <summary>
    /// Runs the hit effect's particles and light only while the ray hits and the beam has width.
    /// Otherwise it stops them and sets the light to zero.
    /// </summary>
    private void ChildParticleCheck()
    {
        if (currentLaserType == LaserType.Primary && _Effect != null)
        {
            ParticleSystem[] systems = _Effect.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < systems.Length; i++)
            {
                if (isHit && CurrentWidth > 0)
                {
                    // Grows by 0.1 for each particle system on each call and is clamped to 0..1
                    // only when applied to the light.
                    LightIntensity += 0.1f;
                    if (_Light != null)
                        _Light.intensity = Mathf.Clamp(LightIntensity, 0, 1);
                    systems[i].Play();
                }
                else
                {
                    systems[i].Stop();
                    if (_Light != null)
                        _Light.intensity = 0;
                }
            }
        }
    }
}
