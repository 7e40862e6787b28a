// Stand-in for the Android platform: Java reflection. No Java VM stands behind it: as with JNI,
// a class or method look-up by its Java name succeeds, and invoking the method gives null.
namespace Java.Lang.Reflect
{
    public sealed partial class Method : Java.Lang.Object
    {
        internal Method(string name) { Name = name; }
        public string Name { get; }
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => null;
    }
}

namespace Java.Lang
{
    public sealed partial class Class
    {
        /// <summary>The class of a Java name ("a.b.C"); it stands for the Java class alone.</summary>
        public static Class ForName(string className) => new Class(typeof(Java.Lang.Object));
        public Java.Lang.Reflect.Method GetMethod(string name, params Class[] parameterTypes) => new Java.Lang.Reflect.Method(name);
    }

    public sealed partial class Integer
    {
        /// <summary>The class of the primitive int.</summary>
        public static Class Type { get; } = new Class(typeof(int));
    }

    public static partial class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
