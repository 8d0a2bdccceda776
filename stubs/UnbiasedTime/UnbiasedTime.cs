// Stand-in for the UnbiasedTime plugin (a clock the player cannot change): here it is the machine's clock.
using System;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now() { return DateTime.Now; }
}
