// Stand-in for the TOD (Time of Day) sky library: the sky behaviour and its cycle parameters (hour of day).
using System;
using UnityEngine;

[Serializable]
public class TOD_CycleParameters
{
    public float Hour = 12f;
}

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}
