// Stand-in for the Android platform: Java.Lang.Object's explicit conversions to .NET values (a boxed
// Java number or boolean unboxes; anything else cannot be cast).
using System;

namespace Java.Lang
{
    public partial class Object
    {
        static Number AsNumber(Object value) => value as Number ?? throw new InvalidCastException("Not a java.lang.Number: " + value?.GetType().Name);
        public static explicit operator int(Object value) => AsNumber(value).IntValue();
        public static explicit operator long(Object value) => AsNumber(value).LongValue();
        public static explicit operator double(Object value) => AsNumber(value).DoubleValue();
        public static explicit operator float(Object value) => AsNumber(value).FloatValue();
        public static explicit operator short(Object value) => (short)AsNumber(value).IntValue();
        public static explicit operator bool(Object value) => value is Boolean b ? b.BooleanValue() : throw new InvalidCastException("Not a java.lang.Boolean");
    }

    public partial class Error : Throwable
    {
        public Error() { }
        public Error(string message) : base(message) { }
    }

    public partial class OutOfMemoryError : Error
    {
        public OutOfMemoryError() { }
        public OutOfMemoryError(string message) : base(message) { }
    }

    public sealed partial class StackTraceElement : Object
    {
        public StackTraceElement(string declaringClass, string methodName, string fileName, int lineNumber) { ClassName = declaringClass; MethodName = methodName; FileName = fileName; LineNumber = lineNumber; }
        public string ClassName { get; }
        public string MethodName { get; }
        public string FileName { get; }
        public int LineNumber { get; }
        /// <summary>
        /// Unlike Java's "(Unknown Source)", a missing file name shows as "(:0)".
        /// </summary>
        public override string ToString() => ClassName + "." + MethodName + "(" + FileName + ":" + LineNumber + ")";
    }

    public partial class Throwable
    {
        public Throwable Cause => InnerException as Throwable;
        /// <summary>The frames of the .NET stack trace, as Java's elements.</summary>
        public StackTraceElement[] GetStackTrace()
        {
            var frames = new System.Diagnostics.StackTrace(this, true).GetFrames() ?? new System.Diagnostics.StackFrame[0];
            // Without symbols the line is 0, where Java marks an unknown line with a negative
            // number.
            return Array.ConvertAll(frames, f => new StackTraceElement(f.GetMethod()?.DeclaringType?.FullName, f.GetMethod()?.Name, f.GetFileName(), f.GetFileLineNumber()));
        }
    }
}
