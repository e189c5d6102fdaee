/*
 * Rescales a value linearly from one range onto another, and clamps a value into a range.
 */
namespace ZalneRix.Models.Utils
{
    public class LinearInterp
    {
        public static float MapValue(float value, float oldMin, float oldMax, float newMin, float newMax)
        {
            // Example: 5 in 0..10 mapped onto 100..200 gives 5*100/10+100 = 150; equal oldMin and
            // oldMax make the float division yield infinity or NaN.
            return (value - oldMin) * (newMax - newMin) / (oldMax - oldMin) + newMin;
        }

        public static float ClampValue(float value, float min, float max)
        {
            if (value < min) return min;
            else if (value > max) return max;
            else return value;
        }
    }
}
