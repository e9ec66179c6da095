/*
 * Gives each block break after the first-time tutorial, while no pickaxe power is active, a chance
 * to summon a discovery mob. Rolling starts once enough blocks are broken, on the first check of a
 * session, or once enough time has passed since the last summon, and the DaringDoodadOfDiscovery
 * item level shortens both thresholds.
 */
using System;
using UnityEngine;
using M8;
using Random = UnityEngine.Random;

class DiscoveryController : SingletonBehaviour<DiscoveryController>
{
	[HideInInspector] public static int discoveryBlockProgress;
	[HideInInspector] public static DateTime discoveryLastProcTime;

	public int blockProgressReq;
	public double passiveReset;
	private System.Collections.Generic.Dictionary<BlockIndex, Block> BlockCollection = new System.Collections.Generic.Dictionary<BlockIndex, Block>();
	protected override void OnInstanceInit()
	{
	    base.OnInstanceInit();
	    // A new game session starts with no discovery progress (the counters are not saved).
	    discoveryBlockProgress = 0;
	    discoveryLastProcTime = DateTime.MinValue;
	    
		BlockLevelManager.Instance.OnBlockBreak += DiscoveryController_instance_OnBlockBreak;
	}

	/// <summary>
	/// The elapsed value is in seconds, so passiveReset is compared in seconds.
	/// </summary>
	private static void DiscoveryController_instance_OnBlockBreak(BlockIndex blockIndex)
	{
		if (!TutorialController.Instance.IsFTEComplete() || PickaxePowerController.CurrentPowerState == PickaxePowerController.PowerState.Active)
		{
			return;
		}
		double hourssincedis = (UnbiasedTime.Instance.UtcNow() - discoveryLastProcTime).TotalSeconds;
		// A failed roll changes neither counter, so every following break rolls again until one
		// succeeds.
		if (discoveryBlockProgress >= GetBlockProgressCalculatedRequirement() || discoveryLastProcTime == DateTime.MinValue || hourssincedis >= GetPassiveResetCalculatedTime())
		{
			// Roll for a chance to summon a discovery mob, reset the counter
			int roll = UnityEngine.Random.Range(1, 100);
			if (roll == 1)
			{
				// Summon Mob
				MobControllerNew.SummonMob(MobType.Discovery, 1);
				discoveryBlockProgress = 0;
				discoveryLastProcTime = UnbiasedTime.Instance.UtcNow();
				MythicalItemDefinition item = MythicalBlockController.MythicalItemDefinitions[MythicalPPSItemType.DaringDoodadOfDiscovery];
				if (item.playerData.Level > 0)
				{
					DaringDoodadDiscoveryScript.ShowEffect();
				}
			}
		}
		else
		{
			discoveryBlockProgress++;
		}

	}
	public static void OnPlayerDiscovery()
	{
		instance.OpenPopup();
	}
	private void OpenPopup()
	{
		UIScreenManager.Instance.Show("UIDiscoveryPopup");
	}

	/// <summary>
	/// Scales the base by 1 - level/(level+20): level 0 keeps the full value, level 20 halves it
	/// and level 60 leaves a quarter, so it shrinks toward zero without reaching it.
	/// </summary>
	public static double GetPassiveResetCalculatedTime()
	{
		int item_level;
		MythicalItemDefinition item = MythicalBlockController.MythicalItemDefinitions[MythicalPPSItemType.DaringDoodadOfDiscovery];
		item_level = item.playerData.Level;
		float upgradePerc = (float) item_level / (item_level + 20);
		double increase = instance.passiveReset - (instance.passiveReset * upgradePerc);
		return increase;
	}

	/// <summary>
	/// Same scaling, truncated to an int: a base of 1000 at level 5 gives 1000 - 200 = 800.
	/// </summary>
	public static int GetBlockProgressCalculatedRequirement()
	{
		int item_level;
		MythicalItemDefinition item = MythicalBlockController.MythicalItemDefinitions[MythicalPPSItemType.DaringDoodadOfDiscovery];
		item_level = item.playerData.Level;
		float upgradePerc = (float) item_level / (item_level + 20);
		double increase = instance.blockProgressReq - (instance.blockProgressReq * upgradePerc);
		return (int)increase;
	}
}
