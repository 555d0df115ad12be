/*
 * Static easing curves that return a Vector3 going from min at t = 0 to max at t = totaltime. Most
 * of them turn max into the change (max - min), normalise t by totaltime, apply the curve and add
 * min back. InOut variants split the span at totaltime / 2, and the Back variants take an
 * overshoot s. t is not clamped, so t past totaltime extrapolates, and a totaltime of 0 gives
 * infinite or NaN components rather than an exception.
 */
using UnityEngine;

/// <summary>
/// t … 現在の時間
/// totaltime　やり直しをする時間
/// min … 最小値（スタート
/// max … 最大値（エンド）
/// </summary>
public class EasingVector3 : object
{
    public static Vector3 QuadIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        return (max * t * t) + min;
    }

    public static Vector3 QuadOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        // At halfway t is 0.5, so the factor is -0.5 * -1.5 = 0.75 of the change.
        return -max * t * (t - 2) + min;
    }

    public static Vector3 QuadInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // t now runs from 0 to 2, and the first half, 0 to 1, reaches half the change.
        t /= totaltime / 2;
        if (t < 1) return max / 2 * t * t + min;
        t--;
        // After t--, t = 0 gives half the change and t = 1 gives the full change, so the two
        // halves meet.
        return -max / 2 * ((t) * (t - 2) - 1) + min;
    }

    public static Vector3 CubicIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        return (max * t * t * t) + min;
    }

    public static Vector3 CubicOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // Shifting t into the range -1 to 0 makes t^3 + 1 equal 0 at the start and 1 at the end.
        t = (t / totaltime) - 1;
        return (max * ((t * t * t) + 1)) + min;
    }

    public static Vector3 CubicInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t = t / (totaltime / 2);
        if (t < 1) return max / 2 * t * t * t + min;
        t = t - 2;
        return max / 2 * (t * t * t + 2) + min;
    }

    public static Vector3 QuartIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        return (max * t * t * t * t) + min;
    }

    public static Vector3 QuartOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t = (t / totaltime) - 1;
        return (-max * ((t * t * t * t) - 1)) + min;
    }

    public static Vector3 QuartInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime / 2;
        if (t < 1) return max / 2 * t * t * t * t + min;
        t -= 2;
        return -max / 2 * ((t * t * t * t) - 2) + min;
    }

    public static Vector3 QuintIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        return (max * t * t * t * t * t) + min;
    }

    public static Vector3 QuintOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t = (t / totaltime) - 1;
        return (max * ((t * t * t * t * t) + 1)) + min;
    }

    public static Vector3 QuintInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime / 2;
        if (t < 1) return max / 2 * t * t * t * t * t + min;
        t -= 2;
        return max / 2 * ((t * t * t * t * t) + 2) + min;
    }

    public static Vector3 SineIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // At t = 0 the cosine is 1 and the terms cancel to min. At t = totaltime it is 0 and the
        // result is max.
        return -max * Mathf.Cos(t * (Mathf.PI / 2) / totaltime) + max + min;
    }

    public static Vector3 SineOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        return (max * Mathf.Sin(t * (Mathf.PI / 2) / totaltime)) + min;
    }

    public static Vector3 SineInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // The cosine goes from 1 to -1, so the factor goes from 0 to 1.
        return (-max / 2) * (Mathf.Cos(Mathf.PI * t / totaltime) - 1) + min;
    }

    public static Vector3 ExpIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // 2^-10 is about 0.001 rather than 0, so t = 0 is answered with exactly min.
        if (t != 0) return max * (Mathf.Pow(2, 10 * ((t / totaltime) - 1))) + min;
        return min;
    }

    public static Vector3 ExpOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // The formula alone would stop about 0.001 short of max, so t = totaltime returns max
        // exactly.
        if (t != totaltime) return (max * (-Mathf.Pow(2, -10 * t / totaltime) + 1)) + min;
        return max + min;
    }

    public static Vector3 ExpInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        // The end points return before max becomes the change, so they give the original min and
        // max.
        if (t == 0) return min;
        if (t == totaltime) return max;
        max -= min;
        t /= totaltime / 2;
        if (t < 1) return max / 2 * (Mathf.Pow(2, 10 * (t - 1))) + min;
        t--;
        return max / 2 * (-Mathf.Pow(2, -10 * t) + 2) + min;
    }

    public static Vector3 CircIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        // For t past totaltime the square root gets a negative argument, and the result is NaN.
        return -max * (Mathf.Sqrt(1 - ((t) * t)) - 1) + min;
    }

    public static Vector3 CircOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t = (t / totaltime) - 1;
        return (max * Mathf.Sqrt(1 - (t * t))) + min;
    }

    public static Vector3 CircInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime / 2;
        if (t < 1) return -max / 2 * (Mathf.Sqrt(1 - t * t) - 1) + min;
        t -= 2;
        return max / 2 * (Mathf.Sqrt(1 - t * t) + 1) + min;
    }

    public static Vector3 ElasticIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        // The three Elastic curves ignore t and always return max.
        return max;
    }

    public static Vector3 ElasticOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        return max;
    }

    public static Vector3 ElasticInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        return max;
    }

    public static Vector3 BackIn(float t, float totaltime, Vector3 min, Vector3 max, float s)
    {
        max -= min;
        t /= totaltime;
        // Values dip below min while t < s / (s + 1). With s = 1 and t = 0.25, the factor is
        // 0.0625 * -0.5 = -0.03125.
        return (max * t * t * ((s + 1) * t - s)) + min;
    }

    public static Vector3 BackOut(float t, float totaltime, Vector3 min, Vector3 max, float s)
    {
        max -= min;
        t = (t / totaltime) - 1;
        return (max * ((t * t * ((s + 1) * t + s)) + 1)) + min;
    }

    public static Vector3 BackInOut(float t, float totaltime, Vector3 min, Vector3 max, float s)
    {
        max -= min;
        s *= 1.525f;
        t /= totaltime / 2;
        if (t < 1) return max / 2 * (t * t * ((s + 1) * t - s)) + min;
        t -= 2;
        return max / 2 * (t * t * ((s + 1) * t + s) + 2) + min;
    }

    public static Vector3 BounceIn(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        // Mirrors BounceOut in both time and value: the result at t is the change minus BounceOut
        // at totaltime - t, plus min.
        return max - BounceOut(totaltime - t, totaltime, Vector3.zero, max) + min;
    }

    public static Vector3 BounceOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        max -= min;
        t /= totaltime;
        // Four parabolas with coefficient 7.5625 = 121/16, each peaking at 1. For example, 7.5625
        // * (4/11)^2 = 1 at the first break, and 7.5625 * (1/22)^2 + 0.984375 = 1 at t = 1.
        if (t < 4 / 11.0f)
        {
            return max * (7.5625f * t * t) + min;
        } else if (t < 8 / 11.0f)
        {
            t -= 6 / 11.0f;
            return max * (7.5625f * t * t + 0.75f) + min;
        } else if (t < 10 / 11.0f)
        {
            t -= 9 / 11.0f;
            return max * (7.5625f * t * t + 0.9375f) + min;
        } else
        {
            t -= 21 / 22.0f;
            return max * (7.5625f * t * t + 0.984375f) + min;
        }
    }

    public static Vector3 BounceInOut(float t, float totaltime, Vector3 min, Vector3 max)
    {
        if (t < totaltime / 2)
        {
            // Each half runs its curve at double speed and half height. At t = totaltime / 2 both
            // branches give min plus half the change, so the curve is continuous.
            return BounceIn(t * 2, totaltime, Vector3.zero, max - min) * 0.5f + min;
        }
        return BounceOut(t * 2 - totaltime, totaltime, Vector3.zero, max - min) * 0.5f + min + (max - min) * 0.5f;
    }

    public static Vector3 Linear(float t, float totaltime, Vector3 min, Vector3 max)
    {
        // With min 0, max 10, t 3 and totaltime 4, the result is 7.5.
        return (max - min) * t / totaltime + min;
    }
}
