using UnityEngine;

/// <summary>
/// The cooldown of the rewarded-video offers: value is 1 (charged) at launch, and after a reward
/// sets it to 0 it grows back to 1 over rechargeSeconds from startedTime.
/// </summary>
public static class RewardedAdTimer
{
    const float rechargeSeconds = 300f;
    static float valueAtStart = 1f;
    public static float startedTime;

    public static float value
    {
        get { return Mathf.Clamp01(valueAtStart + (Time.time - startedTime) / rechargeSeconds); }
        set
        {
            valueAtStart = value;
            startedTime = Time.time;
        }
    }
}
