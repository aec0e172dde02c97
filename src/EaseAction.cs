/*
 * Computes eased in-between values for moving something from a start value toward a target over a
 * duration. GetValue and GetPositionFor2D turn start and end into a change amount and pass it,
 * with the elapsed time and an EasingType, to GetCurrent, which dispatches to one of the public
 * curve functions. Each curve function takes a start, a change (its parameter is named end but
 * receives the difference), an elapsed time and a duration, and is shaped to run from start at
 * time 0 to start plus change at time equal to duration. No state is kept, so calls can come in
 * any order, and time is not clamped, so values outside 0 to duration extrapolate the curve.
 */
using UnityEngine;

public sealed class EaseAction
{


    /// <summary>
    /// Selects the curve shape: In variants start slowly, Out variants finish slowly, InOut does
    /// both, and OutIn plays the Out curve over the first half and the In curve over the second.
    /// </summary>
    public enum EasingType
    {
        Linear,
        ExpoOut,
        ExpoIn,
        ExpoInOut,
        ExpoOutIn,
        CircularOut,
        CircularIn,
        CircularInOut,
        CircularOutIn,
        QuadOut,
        QuadIn,
        QuadInOut,
        QuadOutIn,
        SineOut,
        SineIn,
        SineInOut,
        SineOutIn,
        CubicOut,
        CubicIn,
        CubicInOut,
        CubicOutIn,
        QuarticOut,
        QuarticIn,
        QuarticInOut,
        QuarticOutIn,
        QuinticOut,
        QuinticIn,
        QuinticInOut,
        QuinticOutIn,
        ElasticOut,
        ElasticIn,
        ElasticInOut,
        ElasticOutIn,
        BounceOut,
        BounceIn,
        BounceInOut,
        BounceOutIn,
        BackOut,
        BackIn,
        BackInOut,
        BackOutIn,
    };

    /// <summary>
    /// Eases x and y independently with the same curve and time; z of the result is always 0
    /// because the point starts as Vector3.zero, whatever the z of start and end. Example: start
    /// (0,0), end (10,-4), Linear, time 1 of 2 gives (5,-2,0).
    /// </summary>
    public static Vector3 GetPositionFor2D(Vector3 start, Vector3 end, float time, float duration, EasingType type = EasingType.Linear)
    {
        float dif_x = end.x - start.x;
        float dif_y = end.y - start.y;

        float x = GetCurrent(start.x, dif_x, time, duration, type);
        float y = GetCurrent(start.y, dif_y, time, duration, type);

        Vector3 point = Vector3.zero;
        point.x = x;
        point.y = y;
        return point;
    }
    public static Vector3 GetPositionFor3D(Vector3 start, Vector3 end, float time, float duration, EasingType type = EasingType.Linear)
    {

        return new Vector3();
    }

    /// <summary>
    /// Converts the end value into a change before easing, so GetValue(10, 30, 1, 4, Linear) passes
    /// change 20 and returns 20 * 1 / 4 + 10 = 15.
    /// </summary>
    public static float GetValue(float start, float end, float time, float duration, EasingType type)
    {
        float dif = (end - start);
        return GetCurrent(start, dif, time, duration, type);
    }

    private static float GetCurrent(float start, float dif, float time, float duration, EasingType type)
    {

        // Receives the change, not the end value, and forwards it unchanged to the matching curve
        // function.
        switch (type)
        {
            case EasingType.Linear: return Linear(start, dif, time, duration);
            case EasingType.BackIn: return BackIn(start, dif, time, duration);
            case EasingType.BackInOut: return BackInOut(start, dif, time, duration);
            case EasingType.BackOut: return BackOut(start, dif, time, duration);
            case EasingType.BackOutIn: return BackOutIn(start, dif, time, duration);
            case EasingType.BounceIn: return BounceIn(start, dif, time, duration);
            case EasingType.BounceInOut: return BounceInOut(start, dif, time, duration);
            case EasingType.BounceOut:  return BounceOut(start, dif, time, duration);
            case EasingType.BounceOutIn: return BounceOutIn(start, dif, time, duration);
            case EasingType.CircularIn: return CircularIn(start, dif, time, duration);
            case EasingType.CircularInOut: return CircularInOut(start, dif, time, duration);
            case EasingType.CircularOut: return CircularOut(start, dif, time, duration);
            case EasingType.CircularOutIn: return CircularOutIn(start, dif, time, duration);
            case EasingType.CubicIn: return CubicIn(start, dif, time, duration);
            case EasingType.CubicInOut: return CubicInOut(start, dif, time, duration);
            case EasingType.CubicOut: return CubicOut(start, dif, time, duration);
            case EasingType.CubicOutIn: return CubicOutIn(start, dif, time, duration);
            case EasingType.ElasticIn: return ElasticIn(start, dif, time, duration);
            case EasingType.ElasticInOut: return ElasticInOut(start, dif, time, duration);
            case EasingType.ElasticOut: return ElasticOut(start, dif, time, duration);
            case EasingType.ElasticOutIn: return ElasticOutIn(start, dif, time, duration);
            case EasingType.ExpoIn: return ExpoIn(start, dif, time, duration);
            case EasingType.ExpoInOut: return ExpoInOut(start, dif, time, duration);
            case EasingType.ExpoOut: return ExpoOut(start, dif, time, duration);
            case EasingType.ExpoOutIn: return ExpoOutIn(start, dif, time, duration);
            case EasingType.QuadIn: return QuadIn(start, dif, time, duration);
            case EasingType.QuadInOut: return QuadInOut(start, dif, time, duration);
            case EasingType.QuadOut: return QuadOut(start, dif, time, duration);
            case EasingType.QuadOutIn: return QuadOutIn(start, dif, time, duration);
            case EasingType.QuarticIn: return QuarticIn(start, dif, time, duration);
            case EasingType.QuarticInOut: return QuarticInOut(start, dif, time, duration);
            case EasingType.QuarticOut: return QuarticOut(start, dif, time, duration);
            case EasingType.QuarticOutIn: return QuarticOutIn(start, dif, time, duration);
            case EasingType.QuinticIn: return QuinticIn(start, dif, time, duration);
            case EasingType.QuinticInOut: return QuinticInOut(start, dif, time, duration);
            case EasingType.QuinticOut: return QuinticOut(start, dif, time, duration);
            case EasingType.QuinticOutIn: return QuinticOutIn(start, dif, time, duration);
            case EasingType.SineIn: return SineIn(start, dif, time, duration);
            case EasingType.SineInOut: return SineInOut(start, dif, time, duration);
            case EasingType.SineOut: return SineOut(start, dif, time, duration);
            case EasingType.SineOutIn: return SineOutIn(start, dif, time, duration);
        }

        // Every named EasingType has a case above, so this zero is reached only for an integer
        // cast to EasingType outside the declared members.
        return 0.0f;
    }

    /// <summary>
    /// Here and in every curve below, end is the change from start, not the target; a duration of
    /// zero divides by zero and, since the arithmetic is float, yields infinity or NaN rather than
    /// an exception.
    /// </summary>
    public static float Linear(float start, float end, float time, float duration)
    {
        return end * time / duration + start;
    }

    public static float ExpoOut(float start, float end, float time, float duration)
    {
        // The explicit time == duration branch lands exactly on start + end; the formula alone
        // would stop short by end / 1024, because 2 to the power -10 is 1/1024.
        return ((time == duration) ? (start + end) : (end * (-Mathf.Pow(2f, (-10f * time) / duration) + 1f) + start));
    }

    public static float ExpoIn(float start, float end, float time, float duration)
    {
        // At time 0 the formula would give start + end / 1024 rather than start, so time 0 returns
        // start directly.
        return ((time == 0f) ? start : (end * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start));
    }

    public static float ExpoInOut(float start, float end, float time, float duration)
    {
        if (time == 0f)
        {
            return start;
        }
        if (time == duration)
        {
            return start + end;
        }
        // Rescales time to run 0 to 2 across the duration; below 1 the In curve covers the first
        // half of the change, and from 1 upward the Out curve, shifted back by one, adds the other
        // half.
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * Mathf.Pow(2f, 10f * (time - 1f)) + start;
        }
        return end / 2f * (-Mathf.Pow(2f, -10f * (time = time - 1f)) + 2f) + start;
    }

    /// <summary>
    /// The split shared by every OutIn function: the first half plays the Out curve over half the
    /// change at double speed, and the second half plays the In curve from the midpoint over the
    /// other half, with its time remapped to 0..duration. Example with duration 2 and time 1.5: the
    /// In curve starts at start + end / 2 and is evaluated at time 1 of 2.
    /// </summary>
    public static float ExpoOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.ExpoOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.ExpoIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float CircularOut(float start, float end, float time, float duration)
    {
        // Time becomes t / duration - 1, running -1 to 0, and the value follows a quarter circle;
        // once time falls below 0 or past twice the duration the square root argument goes
        // negative and the result is NaN.
        return end * Mathf.Sqrt(1f - (time = time / duration - 1f) * time) + start;
    }

    public static float CircularIn(float start, float end, float time, float duration)
    {
        // Time is normalised to 0..1 and the value rises along a quarter circle; beyond the
        // duration the square root argument goes negative and the result is NaN.
        return -end * (Mathf.Sqrt(1f - (time = time / duration) * time) - 1f) + start;
    }

    public static float CircularInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            return -end / 2f * (Mathf.Sqrt(1f - time * time) - 1f) + start;
        }
        // Subtracting 2 maps the second half to -1..0, and adding 1 inside the bracket makes it
        // join the first half at half the change and finish at start + end.
        return end / 2f * (Mathf.Sqrt(1f - (time = time - 2f) * time) + 1f) + start;
    }

    public static float CircularOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.CircularOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.CircularIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float QuadOut(float start, float end, float time, float duration)
    {
        // The assignment inside the expression runs before (time - 2f) is read, because C#
        // evaluates operands left to right, so both factors use the normalised time; every curve
        // below that reassigns time mid-expression relies on this order. At half the duration this
        // gives 0.5 * 1.5 = 75% of the change.
        return -end * (time /= duration) * (time - 2f) + start;
    }

    public static float QuadIn(float start, float end, float time, float duration)
    {
        // At half the duration this reaches 0.5 * 0.5 = 25% of the change.
        return end * (time /= duration) * time + start;
    }

    public static float QuadInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * time * time + start;
        }
        // In the second half time is shifted to 0..1 and the downward parabola climbs from half
        // the change to the full change; at rescaled time 2 the bracket is 1 * (-1) - 1 = -2,
        // giving start + end.
        return -end / 2f * ((time = time - 1f) * (time - 2f) - 1f) + start;
    }

    public static float QuadOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.QuadOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.QuadIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float SineOut(float start, float end, float time, float duration)
    {
        // 1.57079637 is pi/2, so the sine runs over a quarter wave; at half the duration the
        // result is start + 0.707 * change.
        return end * Mathf.Sin(time / duration * 1.57079637f) + start;
    }

    public static float SineIn(float start, float end, float time, float duration)
    {
        // Uses one minus cosine over the same quarter wave, written as -end * cos + end, so time 0
        // gives exactly start.
        return -end * Mathf.Cos(time / duration * 1.57079637f) + end + start;
    }

    public static float SineInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            // With time rescaled to 0..2, the first branch is a cosine quarter wave easing in to half
            // the change, and the second a sine quarter wave easing out from there to start + end.
            return -end / 2f * (Mathf.Cos(Mathf.PI * time / 2f) - 1f) + start;
        }
        return end / 2f * Mathf.Sin(Mathf.PI * (time - 1f) / 2f) + end / 2f + start;
    }

    public static float SineOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.SineOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.SineIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float CubicOut(float start, float end, float time, float duration)
    {
        // Time is shifted to run -1 to 0, so u cubed plus 1 rises from 0 to 1 and flattens near
        // the end.
        return end * ((time = time / duration - 1f) * time * time + 1f) + start;
    }

    public static float CubicIn(float start, float end, float time, float duration)
    {
        // At half the duration this gives 0.125 of the change.
        return end * (time /= duration) * time * time + start;
    }

    public static float CubicInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * time * time * time + start;
        }
        // Subtracting 2 maps the second half to -1..0, and adding 2 before halving makes it meet
        // the first half at half the change.
        return end / 2f * ((time = time - 2f) * time * time + 2f) + start;
    }

    public static float CubicOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.CubicOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.CubicIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float QuarticOut(float start, float end, float time, float duration)
    {
        // The fourth power of the shifted time is never negative, so the sign is flipped by both
        // -end and the -1 to rise from 0 at time 0 to the full change at time == duration.
        return -end * ((time = time / duration - 1f) * time * time * time - 1f) + start;
    }

    public static float QuarticIn(float start, float end, float time, float duration)
    {
        return end * (time /= duration) * time * time * time + start;
    }

    public static float QuarticInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * time * time * time * time + start;
        }
        // Same shape as the first-half branch mirrored: the shifted time runs -1..0 and the
        // bracket goes from -1 to -2, giving half to full change.
        return -end / 2f * ((time = time - 2f) * time * time * time - 2f) + start;
    }

    public static float QuarticOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.QuarticOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.QuarticIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float QuinticOut(float start, float end, float time, float duration)
    {
        // The fifth power keeps the sign of the shifted time, so this uses the same form as
        // CubicOut.
        return end * ((time = time / duration - 1f) * time * time * time * time + 1f) + start;
    }

    public static float QuinticIn(float start, float end, float time, float duration)
    {
        return end * (time /= duration) * time * time * time * time + start;
    }

    public static float QuinticInOut(float start, float end, float time, float duration)
    {
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * time * time * time * time * time + start;
        }
        return end / 2f * ((time = time - 2f) * time * time * time * time + 2f) + start;
    }

    public static float QuinticOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.QuinticOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.QuinticIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float ElasticOut(float start, float end, float time, float duration)
    {
        // Time is normalised; period is the oscillation period, 30% of the duration, and phaseShift a quarter
        // of it used as a phase offset, while time * duration turns the normalised time back into
        // elapsed time inside the sine, and 6.28318548 is 2 pi. At time 0 the sine is -1, giving
        // exactly start; the 2 to the power -10t factor then shrinks the swing so the value
        // overshoots around start + end and settles, and time == duration returns start + end
        // directly.
        if ((time = time / duration) == 1f)
        {
            return start + end;
        }
        float period = duration * 0.3f;
        float phaseShift = period / 4f;
        return (end * Mathf.Pow(2f, -10f * time) * Mathf.Sin((time * duration - phaseShift) * 6.28318548f / period) + end + start);
    }

    public static float ElasticIn(float start, float end, float time, float duration)
    {
        if ((time = time / duration) == 1f)
        {
            return start + end;
        }
        float period = duration * 0.3f;
        float phaseShift = period / 4f;
        // Time is shifted by -1 inside the power call before the sine reads it, so the sine sees
        // the shifted value; growth by 2 to the power 10(t - 1) makes the swing largest near the
        // end.
        return -(end * Mathf.Pow(2f, 10f * (time = time - 1f)) * Mathf.Sin((time * duration - phaseShift) * 6.28318548f / period)) + start;
    }

    public static float ElasticInOut(float start, float end, float time, float duration)
    {
        // Time is rescaled to 0..2 and only exactly 2 short-circuits to the target; the period is
        // 45% of the duration, each half's swing is halved, and the second half adds the full
        // change, so at rescaled time 1 both branches give exactly start + end / 2.
        if ((time = time / (duration / 2f)) == 2f)
        {
            return (start + end);
        }
        float period = duration * 0.45000002f;
        float phaseShift = period / 4f;
        if (time < 1f)
        {
            return -0.5f * (end * Mathf.Pow(2f, 10f * (time = time - 1f)) * Mathf.Sin(((time * duration) - phaseShift) * 6.28318548f / period)) + start;
        }
        return end * Mathf.Pow(2f, -10f * (time -= 1f)) * Mathf.Sin(((time * duration) - phaseShift) * 6.28318548f / period) * 0.5f + end + start;
    }

    public static float ElasticOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            // Same split as ExpoOutIn, so the first half wobbles around the midpoint before the
            // second half wobbles away from it.
            return EaseAction.ElasticOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.ElasticIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float BounceOut(float start, float end, float time, float duration)
    {
        // Time is normalised and split into four arcs at the breakpoints; the arcs touch the full
        // change at each breakpoint, and each later branch subtracts its arc's centre, so at that
        // centre the value dips to the constant term: 0.75, 0.9375 and 0.984375 of the change.
        // Example: at 20% of the duration the first arc gives 7.5625 * 0.04 = 0.3025 of the
        // change; time past the duration falls into the last branch and rises above the target.
        if ((time /= duration) < 0.363636374f)
        {
            return end * (7.5625f * time * time) + start;
        }
        if (time < 0.727272749f)
        {
            return end * (7.5625f * (time -= 0.545454562f) * time + 0.75f) + start;
        }
        if (time < 0.909090936f)
        {
            return end * (7.5625f * (time -= 0.8181818f) * time + 0.9375f) + start;
        }
        return end * (7.5625f * (time -= 0.954545438f) * time + 0.984375f) + start;
    }

    public static float BounceIn(float start, float end, float time, float duration)
    {
        // Plays BounceOut backwards: it evaluates the Out curve at the remaining time with start 0
        // and subtracts that from the change, so time 0 gives start (BounceOut at the full
        // duration gives the full change) and the bounces come at the beginning.
        return end - EaseAction.BounceOut(0f, end, duration - time, duration) + start;
    }

    public static float BounceInOut(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            // Both halves compute with start 0 and the full change, then halve the result and add
            // start afterwards; the second half also adds half the change so it continues from the
            // midpoint.
            return (EaseAction.BounceIn(0f, end, time * 2f, duration) * 0.5f + start);
        }
        return (EaseAction.BounceOut(0f, end, time * 2f - duration, duration) * 0.5f + end * 0.5f + start);
    }

    public static float BounceOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            return EaseAction.BounceOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.BounceIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

    public static float BackOut(float start, float end, float time, float duration)
    {
        // 2.70158 is 1.70158 + 1, the overshoot factor plus one; the value passes the target,
        // about 8% over at 70% of the duration, before settling on it at time == duration.
        return end * ((time = time / duration - 1f) * time * (2.70158f * time + 1.70158f) + 1f) + start;
    }

    public static float BackIn(float start, float end, float time, float duration)
    {
        // The cubic term minus the quadratic term first pulls the value behind start; at half the
        // duration it is 0.25 * (1.35079 - 1.70158), about 8.8% of the change below start.
        return end * (time /= duration) * time * (2.70158f * time - 1.70158f) + start;
    }

    public static float BackInOut(float start, float end, float time, float duration)
    {
        // overshoot is a local, so each call starts from 1.70158 and the single branch taken scales it
        // once by 1.525, to about 2.595; inside the expression the *= runs before the trailing overshoot
        // is read, so both uses see the scaled value.
        float overshoot = 1.70158f;
        if ((time = time / (duration / 2f)) < 1f)
        {
            return end / 2f * (time * time * (((overshoot *= 1.525f) + 1f) * time - overshoot)) + start;
        }
        return end / 2f * ((time -= 2f) * time * (((overshoot *= 1.525f) + 1f) * time + overshoot) + 2f) + start;
    }

    public static float BackOutIn(float start, float end, float time, float duration)
    {
        if (time < duration / 2f)
        {
            // Same split as ExpoOutIn; the Out half overshoots past start + end / 2 before
            // returning to it, and the In half then dips below it before finishing.
            return EaseAction.BackOut(start, end / 2f, time * 2f, duration);
        }
        return EaseAction.BackIn(start + end / 2f, end / 2f, time * 2f - duration, duration);
    }

}
