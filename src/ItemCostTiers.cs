using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ItemCostTiers
{
    // +Caching
    private static Dictionary<int, float> CurveCompute = new Dictionary<int, float>();

    public static int ScaledCostForItem(int normalCost, int level, bool prestigeBumping = true)
    {
        // Calculate cost scaling values based on next level
        int ret = normalCost;
        // Level 1 and below, or with bumping off, pay the unscaled normal cost.
        if (prestigeBumping && level > 1)
        {
            // Jump to what the default multiplier is at the cost they're about to go into
            for (int i = 2; i <= level; ++i) // Start at level 1,2 is the first level you're buying.
            {
                // The curve value is a fraction of the normal cost added on top, never below zero.
                int potentialRetCost = normalCost + Math.Max(0, Mathf.RoundToInt(GetCurveForLevel(i) * normalCost));
                // When the curve flattens or rounding stalls, each further level still adds 1, so
                // price strictly rises with level.
                if (potentialRetCost <= ret)
                {
                    // Any additional level should guarantee increment by 1 if the value is <= prev cost.
                    ret += 1;
                }
                else
                {
                    ret = potentialRetCost;
                }
            }
        }
        return ret;
    }

    private static float GetCurveForLevel(int level)
    {
        // +Caching
        if (!CurveCompute.ContainsKey(level))
        {
            // Logistic curve in level, built from game balance values; cached per level, so it
            // must be cleared if those values change.
            CurveCompute[level] = GameBalance.gameBalance.ItemCostCurveNumerator / (1 + GameBalance.gameBalance.ItemCostCurveScalar *
                Mathf.Exp(GameBalance.gameBalance.ItemCostCurveExponent * level));
        }
        return CurveCompute[level];
    }


    public static void ClearData()
    {
        // +Caching
        if (CurveCompute != null)
        {
            CurveCompute.Clear();
        }
    }
}
