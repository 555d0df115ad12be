/*
 * Interpolates from min at t = 0 to max at t = totaltime; Easing picks QuadOut for that type and
 * Linear for any other, and CubicInOut is reached only by a direct call.
 */
using UnityEngine;

/// <summary>
/// The float twin of EasingVector3, with the same formulas.
/// t … 現在の時間
/// totaltime　やり直しをする時間
/// min … 最小値（スタート
/// max … 最大値（エンド）
/// </summary>
public class EasingFloat : object
{
    public enum EasingType
    {
        Linear,
        QuadOut,
    }

    public static float Easing(float t, float totaltime, float min, float max, EasingType easingType)
    {
        switch (easingType)
        {
            case EasingType.QuadOut:
                return QuadOut(t, totaltime, min, max);
            default:
                return Linear(t, totaltime, min, max);
        }
    }

    public static float QuadOut(float t, float totaltime, float min, float max)
    {
        max -= min;
        t /= totaltime;
        // Here max is the span and t a fraction: t 1 of totaltime 2 from 0 to 10 gives -10 x 0.5 x
        // -1.5 = 7.5.
        return -max * t * (t - 2) + min;
    }

    public static float CubicInOut(float t, float totaltime, float min, float max)
    {
        max -= min;
        t = t / (totaltime / 2);
        if (t < 1) return max / 2 * t * t * t + min;
        t = t - 2;
        return max / 2 * (t * t * t + 2) + min;
    }

    public static float Linear(float t, float totaltime, float min, float max)
    {
        return (max - min) * t / totaltime + min;
    }
}
