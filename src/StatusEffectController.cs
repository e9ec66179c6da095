using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Timed status effects keyed by where they came from. The boss win's PPS boost adds its percent to
/// Stat.TempPPSBoostPercent while it runs (the ad boost doubles PPS through BoostController). An
/// effect ends when its time is up (wall clock) or when it is removed.
/// </summary>
public static class StatusEffectController
{
    static readonly Dictionary<StatusSource, float> PPSBoostPercent = new Dictionary<StatusSource, float>
    {
        { StatusSource.BossPPSBoost, 100f }
    };

    static readonly Dictionary<StatusSource, DateTime> s_effectEnds = new Dictionary<StatusSource, DateTime>();
    static GameLogic s_ticker;

    static StatusEffectController()
    {
        // A load starts without the effects of the game before it.
        SaveSystem.LoadCompletedEvent += ClearAll;
    }

    static void ClearAll()
    {
        foreach (StatusSource source in new List<StatusSource>(s_effectEnds.Keys))
        {
            RemoveStatusEffect(source);
        }
    }

    /// <summary>The effects running now, with their end times (DateTime.MaxValue: no end).</summary>
    public static Dictionary<StatusSource, DateTime> ActiveEffects
    {
        get
        {
            ExpireEffects();
            return s_effectEnds;
        }
    }

    /// <summary>Starts (or restarts) an effect for duration seconds; infinity means until removed.</summary>
    public static void SetStatusEffect(StatusSource source, float duration, bool updateUI)
    {
        DateTime end = float.IsPositiveInfinity(duration) ? DateTime.MaxValue : UnbiasedTime.Instance.UtcNow().AddSeconds(duration);
        s_effectEnds[source] = end;
        if (PPSBoostPercent.ContainsKey(source))
        {
            StatController.UpdatePlayerStat(Stat.TempPPSBoostPercent, source, PPSBoostPercent[source]);
            GameData.updatePPS();
        }
        Changed(updateUI);

        if (s_ticker == null && GameLogic.Instance != null)
        {
            s_ticker = GameLogic.Instance;
            s_ticker.StartCoroutine(TickEffects());
        }
    }

    public static void RemoveStatusEffect(StatusSource source)
    {
        if (s_effectEnds.Remove(source))
        {
            EndEffect(source);
            Changed(true);
        }
    }

    public static bool IsStatusEffectActive(StatusSource source)
    {
        return ActiveEffects.ContainsKey(source);
    }

    static void ExpireEffects()
    {
        DateTime now = UnbiasedTime.Instance.UtcNow();
        List<StatusSource> ended = null;
        foreach (KeyValuePair<StatusSource, DateTime> effect in s_effectEnds)
        {
            if (now >= effect.Value)
            {
                (ended = ended ?? new List<StatusSource>()).Add(effect.Key);
            }
        }
        if (ended == null)
        {
            return;
        }
        foreach (StatusSource source in ended)
        {
            s_effectEnds.Remove(source);
            EndEffect(source);
        }
        Changed(true);
    }

    static void EndEffect(StatusSource source)
    {
        if (PPSBoostPercent.ContainsKey(source))
        {
            StatController.RemoveStatModifier(Stat.TempPPSBoostPercent, source);
            GameData.updatePPS();
        }
    }

    static void Changed(bool updateUI)
    {
        if (updateUI && UIStatusEffectController.Instance != null)
        {
            UIStatusEffectController.Instance.RefreshAll();
        }
    }

    static IEnumerator TickEffects()
    {
        while (s_effectEnds.Count > 0)
        {
            ExpireEffects();
            yield return null;
        }
        s_ticker = null;
    }
}
