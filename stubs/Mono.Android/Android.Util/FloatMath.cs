// Stand-in for the Android platform: FloatMath (float versions of the math functions).
namespace Android.Util
{
    public static partial class FloatMath
    {
        public static float Sqrt(float value) => (float)System.Math.Sqrt(value);
        public static float Sin(float angle) => (float)System.Math.Sin(angle);
        public static float Cos(float angle) => (float)System.Math.Cos(angle);
        public static float Floor(float value) => (float)System.Math.Floor(value);
        public static float Ceil(float value) => (float)System.Math.Ceiling(value);
    }
}
