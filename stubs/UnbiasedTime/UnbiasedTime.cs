// Stand-in for the UnbiasedTime plugin: the device clock is trusted, Now() is the local time.
using System;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    public static UnbiasedTime Instance => instance ?? (instance = new UnbiasedTime());

    public DateTime Now() => DateTime.Now;
}
