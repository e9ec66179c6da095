/// <summary>
/// Configures the pickaxe power for its scene. On Start it subscribes to the duration-change and
/// power-state events, resets the controller's progression and power, and then pushes its
/// serialized duration and instant-break setting. While instantBlockBreak is set, an Active state
/// adds infinite ActiveDamage and a 400 TempPPSBoostPercent modifier. An End state removes both
/// modifiers under the same keys.
/// </summary>
public class PickaxePowerObjectScript : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField]
	private int DurationInSeconds;

	[UnityEngine.SerializeField]
	private bool instantBlockBreak = true;

	private void Start()
	{
        PickaxePowerController.PickaxePowerDurationChangeEvent += new System.Action(this.UpdateBaseDuration);
        PickaxePowerController.PickaxePowerEvent += new System.Action<PickaxePowerController.PowerState>(this.SetInstantBlockBreak);

        PickaxePowerController.ResetProgressionAndPower();

		// Called directly so the base duration is set even when no duration-change event fires.
		UpdateBaseDuration();
        PickaxePowerController.SetInstantBlockBreakSetting(this.instantBlockBreak);
	}

	private void OnDestroy()
	{
        PickaxePowerController.PickaxePowerDurationChangeEvent -= new System.Action(this.UpdateBaseDuration);
        PickaxePowerController.PickaxePowerEvent -= new System.Action<PickaxePowerController.PowerState>(this.SetInstantBlockBreak);
	}

	private void UpdateBaseDuration()
	{
        PickaxePowerController.SetBaseDuration(this.DurationInSeconds);
	}

	private void SetInstantBlockBreak(PickaxePowerController.PowerState pState)
	{
		// Other states leave the modifiers untouched, and with instantBlockBreak off neither
		// branch runs.
		if (pState == PickaxePowerController.PowerState.Active && this.instantBlockBreak)
        {
            StatController.UpdatePlayerStat(Stat.ActiveDamage, PickaxePowers.OnFire, float.PositiveInfinity);
            StatController.UpdatePlayerStat(Stat.TempPPSBoostPercent, PickaxePowers.PPSMultiplier, 400f);
		}
		else
		if (pState == PickaxePowerController.PowerState.End && this.instantBlockBreak)
		{
            StatController.RemoveStatModifier(Stat.ActiveDamage, PickaxePowers.OnFire);
            StatController.RemoveStatModifier(Stat.TempPPSBoostPercent, PickaxePowers.PPSMultiplier);
		}

	}
}
