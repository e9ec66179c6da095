/// <summary>
/// Plays and stops child particle systems, GUI fades and audio clips in response to pickaxe power
/// events. Start collects every ParticleSystem under particleSystemParent (or this object),
/// including inactive ones. Only if any exist does it subscribe: to state events, or to transition
/// events when StateTrigger is empty. An event that matches the configured triggers starts a
/// coroutine that turns effects on, and a non-matching one stops all systems.
/// </summary>
public class PickaxePowerParticleScript : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private PickaxePowerController.PowerState[] StateTrigger;

    [UnityEngine.SerializeField]
    private PickaxePowerController.PowerStateTransition[] TransitionStateTrigger;

    [UnityEngine.SerializeField]
    private float DelayAudioInSeconds;

    [UnityEngine.SerializeField]
    private float DelayEffectInSeconds;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject particleSystemParent;

    [UnityEngine.SerializeField]
    private bool FadeGUIOnLowQuality;

    [UnityEngine.SerializeField]
    private bool FadeGUIOverload;

    [UnityEngine.SerializeField]
    private bool DisableLevelUpOnLowQuality;

    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip[] PickaxePowerAudioClips = new UnityEngine.AudioClip[0];

    /// <summary>
    /// Starts empty and is filled in Start. It stays empty when no particle systems are found.
    /// </summary>
    private UnityEngine.ParticleSystem[] particleSystems = new UnityEngine.ParticleSystem[0];

    private void Start()
    {
		if (particleSystemParent == null)
		{
			particleSystemParent = this.gameObject;
		}

		particleSystems = particleSystemParent.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);

        if (particleSystems.Length > 0)
        {
            if (StateTrigger.Length > 0)
            {
                PickaxePowerController.PickaxePowerEvent += new System.Action<PickaxePowerController.PowerState>(this.CheckPickaxePowerEvent);
                // Applies the current state at once, so effects match a power already under way
                // when this object starts.
                CheckPickaxePowerEvent(PickaxePowerController.CurrentPowerState);
            }
            else
            if (TransitionStateTrigger.Length > 0)
            {
                PickaxePowerController.PickaxePowerTransitionEvent += new System.Action<PickaxePowerController.PowerStateTransition>(this.CheckPickaxePowerTransitionEvent);
            }
        }
    }

    private void OnDestroy()
    {
        // Mirrors the branch chosen in Start.
        if (StateTrigger.Length > 0)
        {
            PickaxePowerController.PickaxePowerEvent -= new System.Action<PickaxePowerController.PowerState>(this.CheckPickaxePowerEvent);
        }
        else
        if (TransitionStateTrigger.Length > 0)
        {
            PickaxePowerController.PickaxePowerTransitionEvent -= new System.Action<PickaxePowerController.PowerStateTransition>(this.CheckPickaxePowerTransitionEvent);
        }
    }

    private void CheckPickaxePowerEvent(PickaxePowerController.PowerState powerState)
    {
		//IF EVENT STATE IS IN THE LIST OF EVENT STATES TO TRIGGER, THEN SET ON AND PLAY
		if (System.Array.IndexOf(StateTrigger, powerState) != -1)
		{
			this.TriggerParticleSystem(true);
		}
		else
		{
			this.TriggerParticleSystem(false);
		}
	}

    private void CheckPickaxePowerTransitionEvent(PickaxePowerController.PowerStateTransition powerStateTransition)
    {
        //IF EVENT STATE IS IN THE LIST OF EVENT STATES TO TRIGGER, THEN SET ON AND PLAY
        if (System.Array.IndexOf(TransitionStateTrigger, powerStateTransition) != -1)
        {
            this.TriggerParticleSystem(true);
        }
        else
        {
            this.TriggerParticleSystem(false);
        }
    }

    private void TriggerParticleSystem(bool turnOn)
    {
        // Each event starts a new coroutine without stopping earlier ones, so an on coroutine
        // still waiting can play systems after a later off event stopped them.
        base.StartCoroutine(this.triggerParticleSystem(turnOn));
    }

    private System.Collections.IEnumerator triggerParticleSystem(bool turnOn)
    {
		if (turnOn)
		{
			// FadeGUIOverload fades the GUI at once instead of playing particles. The low-quality
			// fade waits DelayEffectInSeconds first.
			if (FadeGUIOverload)
			{
				FadeGUIStart();
			}
			else
			if (GameData.gfxQualitySetting < 2 && FadeGUIOnLowQuality)
			{
				yield return new UnityEngine.WaitForSeconds(DelayEffectInSeconds);
				FadeGUIStart();
			}
			else
			{
                for (int i = 0; i < this.particleSystems.Length; i++)
                {
					if (!this.particleSystems[i].isPlaying)
					{
						// The delay repeats before each system not already playing. With three
						// stopped systems and a 0.5 s delay, the last starts after 1.5 s.
						yield return new UnityEngine.WaitForSeconds(this.DelayEffectInSeconds);
						// At quality 0 with DisableLevelUpOnLowQuality set, the delays still
						// elapse but nothing plays.
						if (!DisableLevelUpOnLowQuality || GameData.gfxQualitySetting != 0)
						{
							this.particleSystems[i].Play();
						}
					}
                }
			}

            //PLAY AUDIO
            for (int i = 0; i < PickaxePowerAudioClips.Length; i++)
            {
                // Audio starts only after the branch above finishes its waits. Each clip is passed
                // the same DelayAudioInSeconds.
                AudioManager.Play(PickaxePowerAudioClips[i], DelayAudioInSeconds);
            }
        }
		else
		{
			//YOU CAN'T STOP THE GUI FADE
            for (int i = 0; i < this.particleSystems.Length; i++)
            {
                this.particleSystems[i].Stop();
            }
        }

        yield return null;
    }

	private void FadeGUIStart()
	{
		FadeGUI.FadeInWithHold(0.5f, 0.5f, UnityEngine.Color.white);
	}
}
