// Stand-in for the UnbiasedTime plugin (a clock the player cannot change): the machine's clock at start
// plus the simulated time since (unscaled, as a device's clock runs on through a pause), so the
// game's timers run with the frames. EngineHost.Reset, a new start, takes the machine's clock again.
using System;
using UnityEngine;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    static DateTime s_start = DateTime.Now.AddSeconds(-Time.s_unscaledTime);

    static UnbiasedTime()
    {
        EngineHost.OnReset += () => s_start = DateTime.Now;
    }

    public DateTime Now() { return s_start.AddSeconds(Time.s_unscaledTime); }
}
