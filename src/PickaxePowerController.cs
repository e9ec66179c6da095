using System;
using UnityEngine;

/// <summary>
/// The pickaxe power's state machine. Hits fill the power bar (LevelOne for the first half,
/// LevelTwo for the second); a full bar makes the power Active for its duration (the active
/// pickaxe's base duration, raised by Fuel and the duration skill), then End, then Cooldown until
/// the cooldown (lowered by Lighter and the cooldown skill) has passed on the wall clock, and the
/// bar starts filling again. The effect scripts on the pickaxe models listen to
/// PickaxePowerEvent. While the power is active, pickaxe switching, prestige, the daily reward
/// and chest buying are refused by their callers.
/// </summary>
public static class PickaxePowerController
{
	public enum PowerState
	{
		Cooldown,
		LevelOne,
		LevelTwo,
		Active,
		End
	}

	public enum PowerStateTransition
	{
		CooldownToLevelOne,
		LevelOneToLevelTwo,
		LevelTwoToActive,
		ActiveToEnd,
		EndToCooldown
	}

	/// <summary>
	/// Hits needed to fill the bar from empty.
	/// </summary>
	public const int HITS_TO_FILL = 100;
	public const int DEFAULT_BASE_DURATION = 10;
	public const int BASE_COOLDOWN_SECONDS = 300;

	public static event Action<PowerState> PickaxePowerEvent;
	public static event Action<PowerStateTransition> PickaxePowerTransitionEvent;
	public static event Action PickaxePowerDurationChangeEvent;

	public static PowerState CurrentPowerState { get; private set; }
	/// <summary>
	/// Seconds of power left while Active; setting 0 ends the power on the next frame.
	/// </summary>
	public static float CurrentDuration { get; set; }
	/// <summary>
	/// How full the bar is, 0 to 1.
	/// </summary>
	public static float PowerProgress { get; private set; }

	private static int m_baseDuration = DEFAULT_BASE_DURATION;
	private static bool m_instantBlockBreak;
	private static DateTime m_cooldownStart;

	static PickaxePowerController()
	{
		CurrentPowerState = PowerState.LevelOne;
	}

	public static bool IsActive
	{
		get { return CurrentPowerState == PowerState.Active; }
	}

	/// <summary>
	/// Every hit breaks the block outright while an instant-break power runs.
	/// </summary>
	public static bool IsInstantBlockBreak
	{
		get { return IsActive && m_instantBlockBreak; }
	}

	/// <summary>
	/// Whole seconds of cooldown left.
	/// </summary>
	public static long CurrentCooldown
	{
		get
		{
			if (CurrentPowerState != PowerState.Cooldown)
				return 0;
			double left = CooldownSeconds() - (UnbiasedTime.Instance.UtcNow() - m_cooldownStart).TotalSeconds;
			return (long)Math.Ceiling(Math.Max(0d, left));
		}
	}

	/// <summary>
	/// A new scene: the bar is empty, no power runs, and hits fill the bar.
	/// </summary>
	public static void Init()
	{
		GameData.TouchPickEvent -= OnPickHit;
		GameData.TouchPickEvent += OnPickHit;
		GameData.SwingPickEvent -= OnPickHit;
		GameData.SwingPickEvent += OnPickHit;
		CurrentPowerState = PowerState.LevelOne;
		CurrentDuration = 0;
		PowerProgress = 0;
		m_baseDuration = DEFAULT_BASE_DURATION;
		m_instantBlockBreak = false;
	}

	private static void OnPickHit(double pickGain, string pickGainStr, bool critical, double blockDamage)
	{
		if (CurrentPowerState != PowerState.LevelOne && CurrentPowerState != PowerState.LevelTwo)
			return;

		// Counted in whole hits, so the bar is full at exactly HITS_TO_FILL hits.
		PowerProgress = Math.Min(1f, ((float)Math.Round(PowerProgress * HITS_TO_FILL) + 1f) / HITS_TO_FILL);
		if (PowerProgress >= 1f)
		{
			SetState(PowerState.Active);
		}
		else if (PowerProgress >= 0.5f && CurrentPowerState == PowerState.LevelOne)
		{
			SetState(PowerState.LevelTwo);
		}
	}

	/// <summary>
	/// Runs each frame (PickaxeScript): counts the active power down and the cooldown out.
	/// </summary>
	public static void Update()
	{
		switch (CurrentPowerState)
		{
			case PowerState.Active:
				CurrentDuration -= Time.deltaTime;
				if (CurrentDuration <= 0)
					SetState(PowerState.End);
				break;
			case PowerState.End:
				SetState(PowerState.Cooldown);
				break;
			case PowerState.Cooldown:
				if (CurrentCooldown <= 0)
					SetState(PowerState.LevelOne);
				break;
		}
	}

	public static void SetState(PowerState state)
	{
		PowerState previous = CurrentPowerState;
		CurrentPowerState = state;

		switch (state)
		{
			case PowerState.Active:
				PowerProgress = 1f;
				CurrentDuration = ActiveDurationSeconds();
				RecordsController.IncrementRecord(Record.PickaxePowerUses);
				break;
			case PowerState.End:
				CurrentDuration = 0;
				PowerProgress = 0;
				break;
			case PowerState.Cooldown:
				m_cooldownStart = UnbiasedTime.Instance.UtcNow();
				break;
			case PowerState.LevelOne:
				if (previous != PowerState.LevelOne)
					PowerProgress = 0;
				break;
		}

		PowerStateTransition? transition = TransitionBetween(previous, state);
		if (transition.HasValue)
			PickaxePowerTransitionEvent?.Invoke(transition.Value);
		PickaxePowerEvent?.Invoke(state);
	}

	private static PowerStateTransition? TransitionBetween(PowerState from, PowerState to)
	{
		if (from == PowerState.Cooldown && to == PowerState.LevelOne) return PowerStateTransition.CooldownToLevelOne;
		if (from == PowerState.LevelOne && to == PowerState.LevelTwo) return PowerStateTransition.LevelOneToLevelTwo;
		if (to == PowerState.Active && from != PowerState.Active) return PowerStateTransition.LevelTwoToActive;
		if (from == PowerState.Active && to == PowerState.End) return PowerStateTransition.ActiveToEnd;
		if (from == PowerState.End && to == PowerState.Cooldown) return PowerStateTransition.EndToCooldown;
		return null;
	}

	/// <summary>
	/// The active pickaxe's power lasts this long (its model's PickaxePowerObjectScript sets it).
	/// </summary>
	public static void SetBaseDuration(int seconds)
	{
		m_baseDuration = seconds;
	}

	public static void SetInstantBlockBreakSetting(bool instantBreak)
	{
		m_instantBlockBreak = instantBreak;
	}

	/// <summary>
	/// The Fuel or Lighter multiplier changed: a running cooldown is timed again with it, and the
	/// power objects set their durations anew.
	/// </summary>
	public static void ResetCoolDown()
	{
		if (CurrentPowerState == PowerState.Cooldown && CurrentCooldown <= 0)
			SetState(PowerState.LevelOne);
		PickaxePowerDurationChangeEvent?.Invoke();
	}

	/// <summary>
	/// A new pickaxe's power: an empty bar, instant break off and the default duration until the
	/// model sets its own. A running cooldown goes on.
	/// </summary>
	public static void ResetProgressionAndPower()
	{
		m_instantBlockBreak = false;
		m_baseDuration = DEFAULT_BASE_DURATION;
		if (CurrentPowerState == PowerState.Cooldown)
			return;
		if (CurrentPowerState == PowerState.Active)
			SetState(PowerState.End);
		CurrentPowerState = PowerState.LevelOne;
		PowerProgress = 0;
		PickaxePowerEvent?.Invoke(CurrentPowerState);
	}

	private static float ActiveDurationSeconds()
	{
		float skill = SkillController.SkillPercent(SkillType.PickaxePowerDuration);
		return m_baseDuration * (1f + GameData.FuelMultiplier) * (1f + skill / 100f);
	}

	private static double CooldownSeconds()
	{
		float skill = SkillController.SkillPercent(SkillType.PickaxePowerCooldown);
		double factor = (1d - GameData.LighterMultiplier) * (1d - skill / 100d);
		return BASE_COOLDOWN_SECONDS * Math.Max(0d, factor);
	}
}
