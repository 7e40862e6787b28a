/*
 * Smooths three-axis sensor readings with an exponential low-pass filter whose weight depends on
 * how far the new reading is from the smoothed one. filter gets the weight from computeAlpha and
 * blends current into previous in place. The returned array is that same previous array, now
 * updated.
 */
using System;

namespace MIRITIA.Core
{
    public class LowPassFilter
    {
        static float ALPHA_DEFAULT = (float)0.333;
        static float ALPHA_STEADY = (float)0.001;
        static float ALPHA_START_MOVING = (float)0.6;
        static float ALPHA_MOVING = (float)0.3;

        private LowPassFilter() {
        }

        public static float[] filter(float low, float high, float[] current, float[] previous) {
            // A null or length-mismatched input yields a fresh array of three zeros and leaves
            // previous untouched.
            if (current == null || previous == null) {
                return new float[3];
            }
            if (current.Length != previous.Length) { 
                return new float[3];
            }

            float alpha = computeAlpha(low, high, current, previous);

            for (int i=0; i<current.Length; i++) {
                // Each element moves alpha of the way toward the new reading: previous 0, current
                // 10 and alpha 0.3 give 3.
                previous[i] = previous[i] + alpha * (current[i] - previous[i]);
            }
            return previous;
        }

        private static float computeAlpha(float low, float high, float[] current, float[] previous) {
            // Any length other than three gets the fixed weight 0.333.
            if (previous.Length != 3 || current.Length != 3) {
                return ALPHA_DEFAULT;
            }
            
            float previousX = current[0];
            float previousY = current[1];
            float previousZ = current[2];
            
            float currentX = previous[0];
            float currentY = previous[1];
            float currentZ = previous[2];
            
            // Euclidean distance between the two vectors. Below low the weight is 0.001, so the
            // output barely moves. From low up to high it is 0.6, and at or above high it is 0.3.
            float diff = (float)Math.Sqrt(
                    Math.Pow(currentX - previousX, 2) + Math.Pow(currentY - previousY, 2) + Math.Pow(currentZ - previousZ, 2));
           
            if (diff < low) {
                return ALPHA_STEADY;
            }
            
            if (diff >= low && diff < high) {
                return ALPHA_START_MOVING;
            }
            return ALPHA_MOVING;
        }

    }
}
