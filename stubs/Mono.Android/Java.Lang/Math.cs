// Stand-in for the Android platform: java.lang.Math over System.Math.
namespace Java.Lang
{
    public static partial class Math
    {
        public const double Pi = System.Math.PI;
        public const double E = System.Math.E;
        public static double ToDegrees(double angrad) => angrad * 180.0 / System.Math.PI;
        public static double ToRadians(double angdeg) => angdeg / 180.0 * System.Math.PI;
        public static double Atan(double a) => System.Math.Atan(a);
        public static double Sinh(double x) => System.Math.Sinh(x);
        public static double Sqrt(double a) => System.Math.Sqrt(a);
        public static double Abs(double a) => System.Math.Abs(a);
        public static double Pow(double a, double b) => System.Math.Pow(a, b);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static int Max(int a, int b) => System.Math.Max(a, b);
    }
}
