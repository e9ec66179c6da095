using System;

/// <summary>
/// One chest slot: Empty, Active (holds a chest, timer not started), Timer (unlocking) or Ready
/// (can be opened). A running timer counts down the seconds of UnbiasedTime that pass between
/// ticks; time spent in the background comes in through UpdateTimerFromResume. ChestController
/// saves the slot as -2 empty, -1 active, 0 ready, or the seconds left.
/// </summary>
public class ChestData
{
	public enum ChestState { Empty, Active, Timer, Ready }

	private static int s_nextId;

	public ChestState chestState = ChestState.Empty;
	public ChestSize chestSize;
	public int remainDurationSeconds;
	public bool isFreeChest;

	public event Action<ChestData> OnChestReadyEvent;

	private readonly string m_timerId;
	private DateTime m_lastTick;
	private double m_partialSeconds;

	public ChestData()
	{
		m_timerId = "CHEST_TIMER_" + (s_nextId++);
	}

	public void InitFromSavedData(int savedData)
	{
		StopTicking();
		remainDurationSeconds = 0;

		if (savedData == -2)
		{
			chestState = ChestState.Empty;
		}
		else if (savedData == -1)
		{
			chestState = ChestState.Active;
		}
		else if (savedData == 0)
		{
			chestState = ChestState.Ready;
		}
		else
		{
			chestState = ChestState.Timer;
			remainDurationSeconds = savedData;
			StartTicking();
		}
	}

	/// <summary>
	/// A chest has been put in this slot.
	/// </summary>
	public void ActivateChest()
	{
		StopTicking();
		chestState = ChestState.Active;
		remainDurationSeconds = 0;
	}

	/// <summary>
	/// Starts unlocking a held chest (the free slot starts from empty). Only one regular chest may
	/// unlock at a time; a free chest has its own timer.
	/// </summary>
	public void StartChestTimer()
	{
		if (chestState == ChestState.Timer || chestState == ChestState.Ready)
			return;
		if (!isFreeChest && (chestState != ChestState.Active || !ChestController.instance.CanStartChestTimer()))
			return;

		chestState = ChestState.Timer;
		remainDurationSeconds = GameBalance.gameBalance.ChestDef.DropTableFor(chestSize).UNLOCK_DURATION;
		StartTicking();
		CheckReady();
	}

	/// <summary>
	/// Takes off the seconds spent away from the game.
	/// </summary>
	public void UpdateTimerFromResume(int secondsPassed)
	{
		if (chestState != ChestState.Timer)
			return;

		remainDurationSeconds -= Math.Max(0, secondsPassed);
		m_lastTick = UnbiasedTime.Instance.UtcNow();
		CheckReady();
	}

	private void StartTicking()
	{
		m_lastTick = UnbiasedTime.Instance.UtcNow();
		m_partialSeconds = 0;
		TimerController.AddStartTimer(m_timerId, 1, 1, true, Tick);
	}

	private void StopTicking()
	{
		TimerController.StopAndUnsubscribe(m_timerId, Tick);
	}

	private void Tick()
	{
		if (chestState != ChestState.Timer)
		{
			StopTicking();
			return;
		}

		DateTime now = UnbiasedTime.Instance.UtcNow();
		// A clock that went back counts as no time passed.
		if (now > m_lastTick)
		{
			m_partialSeconds += (now - m_lastTick).TotalSeconds;
			int wholeSeconds = (int)m_partialSeconds;
			m_partialSeconds -= wholeSeconds;
			remainDurationSeconds -= wholeSeconds;
		}
		m_lastTick = now;
		CheckReady();
	}

	private void CheckReady()
	{
		if (chestState == ChestState.Timer && remainDurationSeconds <= 0)
		{
			remainDurationSeconds = 0;
			chestState = ChestState.Ready;
			StopTicking();
			if (OnChestReadyEvent != null)
				OnChestReadyEvent(this);
		}
	}
}
