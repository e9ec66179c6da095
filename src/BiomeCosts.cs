/*
 * Looks up a biome's cost from GameBalance and scales it by prestige level with a logistic curve,
 * caching each level's curve value until ClearData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public static class BiomeCosts
{
	/// <summary>
	/// Values are computed from GameBalance on first use, so ClearData must run after balance
	/// values change.
	/// </summary>
	static Dictionary<int, float> CurveCompute = new Dictionary<int, float> ();

	public static bool HasBiomeCost (Biomes biomeType)
	{
		return (GameBalance.gameBalance.BiomeCost.ContainsKey (biomeType));	
	}

	private static ItemCost NonScaledBiomeCost(Biomes biomeType)
	{
		if(HasBiomeCost(biomeType))
		{
			return GameBalance.gameBalance.BiomeCost[biomeType];
		}
		return null;
	}

	public static ItemCost ScaledBiomeCost(Biomes biomeType, int? prestigeLevel = null)
	{
		if (prestigeLevel.HasValue == false) 
		{
			prestigeLevel = PrestigeController.Level;
		}
		var itemCost = NonScaledBiomeCost(biomeType);
		if (itemCost != null && prestigeLevel.HasValue && prestigeLevel > 0)
		{				
			// Example: a base cost of 100 with a curve value of 0.35 gives 135. A negative curve
			// value is clamped, so the cost never drops below base.
			var prestigeCost = itemCost.baseCost + Math.Max(0, Mathf.RoundToInt(GetCurveForLevel(prestigeLevel.Value) * itemCost.baseCost));
			itemCost = new ItemCost(itemCost.currencyBlock, prestigeCost, false);
		}
		return itemCost;
	}		

	private static float GetCurveForLevel(int level)
	{
		if (!CurveCompute.ContainsKey (level)) 
		{
			CurveCompute[level] = GameBalance.gameBalance.BiomeCostCurveNumerator / (1f + GameBalance.gameBalance.BiomeCostCurveScalar * Mathf.Exp(GameBalance.gameBalance.BiomeCostCurveExponent * (level)));
		}
		return CurveCompute [level];
	}

	public static void ClearData()
	{
		if (CurveCompute != null) 
		{
			CurveCompute.Clear ();
		}
	}
}
