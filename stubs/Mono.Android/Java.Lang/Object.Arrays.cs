// Stand-in for the Android platform: Java arrays as Java.Lang.Object (e.g. a byte[] handed on in a
// Message's Obj) and back.
namespace Java.Lang
{
    public partial class Object
    {
        public static implicit operator Object(byte[] value) => value == null ? null : new JavaArray(value);
        public static explicit operator byte[](Object value) => (byte[])((JavaArray)value)?.Array;
        public static implicit operator Object(int[] value) => value == null ? null : new JavaArray(value);
        public static explicit operator int[](Object value) => (int[])((JavaArray)value)?.Array;
        public static implicit operator Object(double[] value) => value == null ? null : new JavaArray(value);
        public static explicit operator double[](Object value) => (double[])((JavaArray)value)?.Array;
        public static implicit operator Object(bool[] value) => value == null ? null : new JavaArray(value);
        public static explicit operator bool[](Object value) => (bool[])((JavaArray)value)?.Array;
    }

    /// <summary>A Java array peer holding the managed array.</summary>
    sealed class JavaArray : Object
    {
        public JavaArray(System.Array array) { Array = array; }
        public System.Array Array { get; }
    }
}
