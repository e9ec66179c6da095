// Stand-in for the UnbiasedTime plugin: a clock the player cannot move, here the engine's clock.
using System;
using StandIn;

public class UnbiasedTime
{
    static UnbiasedTime s_Instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new UnbiasedTime();
            return s_Instance;
        }
    }

    public DateTime UtcNow()
    {
        return DateTime.SpecifyKind(Engine.UtcNow, DateTimeKind.Utc);
    }

    public DateTime Now()
    {
        return UtcNow().ToLocalTime();
    }
}
