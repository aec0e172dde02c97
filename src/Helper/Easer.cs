/*
 * Easing curves that map elapsed time to a value between a start and start plus a distance.
 * getCurrent picks a curve by EASING and clamps the time, and getCurrentPosition applies it per
 * axis. The curve functions can also be called directly, without the clamp. Every curve divides
 * time by totalTime so that t runs from 0 to 1, and returns the start at t=0 and start plus
 * distance at t=1.
 */
using UnityEngine;

namespace Helper
{
    public class Easer
    {
        public static Vector3 getCurrentPosition(Vector3 aStartPosition, Vector3 aEndPosition, EASING aEasing, float aCurrentTime, float aTotalTime)
        {
            // Only x and y are eased; z is taken straight from the end position.
            Vector3 remainingDistance =  aEndPosition - aStartPosition;

            float x = getCurrent(aEasing, aCurrentTime, aStartPosition.x, remainingDistance.x, aTotalTime);
            float y = getCurrent(aEasing, aCurrentTime, aStartPosition.y, remainingDistance.y, aTotalTime);
            return new Vector3(x, y, aEndPosition.z);
        }

        public static float getCurrent(EASING aEasing, float aCurrentTime, float aStartValue, float aRemainingDistance, float aTotalTime)
        {
            // Only overshoot is clamped, so past the end the curve holds its final value; negative
            // times pass through unchanged.
            if (aCurrentTime > aTotalTime)
            {
                aCurrentTime = aTotalTime;
            }
            switch (aEasing)
            {
                // EASING values without their own case fall through to linear.
                default:
                case EASING.LINEAR:
                    return linear(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.CUBIC:
                    return cubic(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.CUBICIN:
                    return cubicIn(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.CUBICOUT:
                    return cubicOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.QUINT:
                    return quint(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.QUINTIN:
                    return quintIn(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.QUINTOUT:
                    return quintOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.ELASTICOUT:
                    return ElasticOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
                case EASING.BOUNCEOUT:
                    return BounceOut(aCurrentTime, aStartValue, aRemainingDistance, aTotalTime);
            }
        }

        public static float linear(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            // Every curve divides by totalTime, so a zero total gives non-finite results here and
            // below.
            return distanceToGo* currentTime / totalTime + beggingValue;
        }

        public static float cubic(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // Smoothstep 3t²−2t³ starts and ends slowly; for example, t=0.5 gives half the
            // distance.
            return beggingValue + distanceToGo * (-2 * current3 + 3 * current2);
        }
        public static float cubicIn(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current3 = currentTime * currentTime * currentTime;
            // t³ starts slowly; for example, t=0.5 gives one eighth of the distance.
            return beggingValue + distanceToGo * current3;
        }
        public static float cubicOut(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // Expands 1−(1−t)³, which starts fast and eases into the end; for example, t=0.5 gives
            // seven eighths.
            return beggingValue + distanceToGo * (current3 + -3 * current2 + 3 * currentTime);
        }
        public static float quint(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // Smootherstep 6t⁵−15t⁴+10t³ is flatter at both ends than cubic; t=0.5 still gives
            // half.
            return beggingValue + distanceToGo * (6 * current3 * current2 + -15 * current2 * current2 + 10 * current3);
        }
        public static float quintIn(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // t⁵; for example, t=0.5 gives 1/32 of the distance.
            return beggingValue + distanceToGo * (current3 * current2);
        }
        public static float quintOut(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // Expands 1−(1−t)⁵; for example, t=0.5 gives 31/32 of the distance.
            return beggingValue + distanceToGo * (current3 * current2 + -5 * current2 * current2 + 10 * current3 + -10 * current2 + 5 *currentTime);
        }
        public static float ElasticOut(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            currentTime /= totalTime;
            float current2 = currentTime * currentTime;
            float current3 = currentTime * currentTime * currentTime;
            // A quintic that overshoots and settles: about 1.09 of the distance at t=0.3 and about
            // 0.91 at t=0.5. It reaches exactly 1 at t=1 because the coefficients sum to 1.
            return beggingValue + distanceToGo * (33 * current3 * current2 + -106 * current2 * current2 + 126 * current3 + -67 * current2 + 15 * currentTime);
        }

        public static float BounceOut(float currentTime, float beggingValue, float distanceToGo, float totalTime)
        {
            // Four parabolas scaled by 7.5625, which is 2.75 squared, so the first reaches the
            // full distance exactly at t=1/2.75. Each later segment is shifted to land on the full
            // distance at both of its ends, and dips midway to 0.75, 0.9375 and 0.984375 of it,
            // giving three shrinking bounces.
            if ((currentTime /= totalTime) < (1f / 2.75f))
            {
                return distanceToGo * (7.5625f * currentTime * currentTime) + beggingValue;
            }
            else if (currentTime < (2f / 2.75f))
            {
                // The compound assignment recentres t on the segment's midpoint before squaring.
                return distanceToGo * (7.5625f * (currentTime -= (1.5f / 2.75f)) * currentTime + .75f) + beggingValue;
            }
            else if (currentTime < (2.5f / 2.75f))
            {
                return distanceToGo * (7.5625f * (currentTime -= (2.25f / 2.75f)) * currentTime + .9375f) + beggingValue;
            }
            else
            {
                return distanceToGo * (7.5625f * (currentTime -= (2.625f / 2.75f)) * currentTime + .984375f) + beggingValue;
            }
        }
    }
}
