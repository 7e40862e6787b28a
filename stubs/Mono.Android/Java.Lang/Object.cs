// Stand-in for the Android platform: Java.Lang.Object, the base of every Java peer. No Java VM stands
// behind it: a peer is a plain .NET object whose handle is a number unique to it.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IDisposable
    {
        static long nextHandle;
        IntPtr handle;

        public Object() { handle = new IntPtr(Interlocked.Increment(ref nextHandle)); }
        public Object(IntPtr handle, JniHandleOwnership transfer) { this.handle = handle; }

        public IntPtr Handle => handle;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { handle = value; }

        public virtual bool Equals(Object obj) => ReferenceEquals(this, obj);
        public virtual string ToString_() => ToString();
        public Class Class => new Class(GetType());
        public void Notify() { lock (this) Monitor.Pulse(this); }
        public void NotifyAll() { lock (this) Monitor.PulseAll(this); }
        public void Wait() { lock (this) Monitor.Wait(this); }
        /// <summary>
        /// The stub takes the monitor itself, so a caller that does not hold it gets no
        /// IllegalMonitorStateException. Also, unlike Java, a timeout of 0 returns at once instead
        /// of waiting forever.
        /// </summary>
        public void Wait(long millis) { lock (this) Monitor.Wait(this, TimeSpan.FromMilliseconds(millis)); }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }

        /// <summary>The peer of a Java object: null for a null handle, else a T made through its (handle, transfer) constructor.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            handle == IntPtr.Zero ? null : (T)Activator.CreateInstance(typeof(T), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T>(handle, transfer);

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    public sealed partial class Class : Object
    {
        internal Class(Type type) { Type = type; }
        public Type Type { get; }
        /// <summary>
        /// This gives the .NET full name, e.g. "Java.Lang.String", where Android gives the Java
        /// name "java.lang.String".
        /// </summary>
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
        public static Class FromType(Type type) => new Class(type);
    }

    public sealed partial class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s ? s.value == value : obj is string t && t == value;
        public override int GetHashCode() => value.GetHashCode();
        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
    }

    public partial interface ICharSequence : IJavaObject
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    public abstract class Number : Object
    {
        public abstract double DoubleValue();
        public virtual float FloatValue() => (float)DoubleValue();
        /// <summary>
        /// Conversion goes through double, unlike Java. Java's Long(4294967297).intValue() keeps
        /// the low 32 bits and gives 1, and Java's NaN gives 0, neither of which a C# double-to-int
        /// cast promises.
        /// </summary>
        public virtual int IntValue() => (int)DoubleValue();
        public virtual long LongValue() => (long)DoubleValue();
    }

    public sealed partial class Integer : Number
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override double DoubleValue() => value;
        public override int IntValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
        public static explicit operator int(Integer value) => value.value;
    }

    public sealed class Long : Number
    {
        readonly long value;
        public Long(long value) { this.value = value; }
        public override double DoubleValue() => value;
        public override long LongValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Long i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public static explicit operator long(Long value) => value.value;
    }

    public sealed class Double : Number
    {
        readonly double value;
        public Double(double value) { this.value = value; }
        public override double DoubleValue() => value;
        /// <summary>
        /// Unlike Java, 1.0 prints as "1" instead of "1.0", and 1e10 prints as "10000000000"
        /// instead of "1.0E10".
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Double i && i.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
        public static explicit operator double(Double value) => value.value;
    }

    public sealed class Float : Number
    {
        readonly float value;
        public Float(float value) { this.value = value; }
        public static Float ValueOf(string s)
        {
            // Hex floats are rejected, unlike Java. Repeated suffixes are accepted: "2.5ff" gives
            // 2.5, where Java throws.
            if (s == null || !float.TryParse(s.Trim().TrimEnd('f', 'F', 'd', 'D'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v))
                throw new NumberFormatException("For input string: \"" + s + "\"");
            return new Float(v);
        }
        public override double DoubleValue() => value;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Float i && i.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
        public static explicit operator float(Float value) => value.value;
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public static explicit operator bool(Boolean value) => value.value;
    }

    public partial class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public Throwable(IntPtr handle, JniHandleOwnership transfer) { this.handle = handle; }
        IntPtr handle;
        public IntPtr Handle => handle;
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { handle = value; }
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        public virtual string LocalizedMessage => Message;
        public void PrintStackTrace() => Console.Error.WriteLine(this);
        public void Dispose() { }
    }

    public partial class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Java.Lang
{
    public partial class String
    {
        /// <summary>Java's String.format for the common conversions (%s, %d, %f, %n, %%).</summary>
        public static string Format(string format, params Object[] args)
        {
            var sb = new System.Text.StringBuilder();
            int arg = 0;
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '%' || i + 1 >= format.Length) { sb.Append(format[i]); continue; }
                int j = i + 1;
                while (j < format.Length && "0123456789.$-+ ".IndexOf(format[j]) >= 0) j++;
                if (j >= format.Length) { sb.Append(format, i, format.Length - i); break; }
                string spec = format.Substring(i + 1, j - i - 1);
                char c = format[j];
                if (c == '%') sb.Append('%');
                else if (c == 'n') sb.Append('\n');
                else
                {
                    int index = arg++;
                    int dollar = spec.IndexOf('$');
                    if (dollar > 0) { index = int.Parse(spec.Substring(0, dollar)) - 1; spec = spec.Substring(dollar + 1); }
                    // Unlike Java, which throws MissingFormatArgumentException, a missing argument
                    // prints "null". Width and flags are dropped, so "%5d" of 7 gives "7", and
                    // "%x" of 255 gives "255" rather than "ff".
                    object a = args != null && index < args.Length ? (object)args[index] : null;
                    if (c == 'f' && a is Number n)
                    {
                        int dot = spec.IndexOf('.');
                        int decimals = dot >= 0 ? int.Parse(spec.Substring(dot + 1)) : 6;
                        sb.Append(n.DoubleValue().ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else sb.Append(a?.ToString() ?? "null");
                }
                i = j;
            }
            return sb.ToString();
        }
    }
}
