// Stand-in for the Unbiased Time plugin: the host's clock, the moment it started plus
// Time.realtimeSinceStartup (simulated time in tests, so a one-minute wait is a step).
using System;
using UnityEngine;

public class UnbiasedTime
{
    static readonly DateTime started = DateTime.Now;

    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now() { return started.AddSeconds(Time.realtimeSinceStartup); }
}
