/*
 * Five growth values that the emitter passes by reference to every particle it spawns.
 */
using System;

[Serializable]
public class TsGrowclass
{
    public float grow1;
    public float grow2;
    public float grow3;
    public float grow4;
    public float grow5;
}
