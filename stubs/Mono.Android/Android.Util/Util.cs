// Stand-in for the Android platform: Android.Util (Log, DisplayMetrics, IAttributeSet, TypedValue).
using System;

namespace Android.Util
{
    public static partial class Log
    {
        public static bool Enabled = System.Environment.GetEnvironmentVariable("SURVEYING_LOG") == "1";
        /// <summary>
        /// Writes to standard error only when SURVEYING_LOG is 1 and always returns 0; Android
        /// writes to logcat and returns the bytes written.
        /// </summary>
        static int Write(string level, string tag, string msg) { if (Enabled) Console.Error.WriteLine($"{level}/{tag}: {msg}"); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
        public static int Wtf(string tag, string msg) => Write("F", tag, msg);
        public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
        public static int Info(string tag, string format, params object[] args) => Info(tag, string.Format(format, args));
        public static int Error(string tag, string format, params object[] args) => Error(tag, string.Format(format, args));
        public static int Warn(string tag, string format, params object[] args) => Warn(tag, string.Format(format, args));
    }

    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Android's new DisplayMetrics holds zeros until filled; here it starts as a 1280 by 800
        /// screen at 160 dpi.
        /// </summary>
        public float Density = 1f;
        public int DensityDpi = 160;
        public float ScaledDensity = 1f;
        public int WidthPixels = 1280;
        public int HeightPixels = 800;
        public float Xdpi = 160f;
        public float Ydpi = 160f;
    }

    public partial interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public partial class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value
        };
    }
}
