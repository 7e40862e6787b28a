// Stand-in for the Android platform: Android.Runtime.JNIEnv, the JNI calls of the generated Java bindings.
// No Java VM stands behind it: class, method and field look-ups succeed with a handle unique to
// their name, a created instance gets a handle of its own, and every call or field read gives
// its type's default (0, false, null handle, null string or array), but for the two library objects
// below. Writes are taken and dropped.
using System;
using System.Collections.Concurrent;

namespace Android.Runtime
{
    public static partial class JNIEnv
    {
        static readonly ConcurrentDictionary<string, IntPtr> names = new ConcurrentDictionary<string, IntPtr>();

        static IntPtr Named(string key) => names.GetOrAdd(key, _ => Java.Lang.Object.NewPeerHandle());

        /// <summary>
        /// Look-ups never fail: a misspelled class, method or field gets a handle like any other,
        /// where JNI raises NoClassDefFoundError, NoSuchMethodError or NoSuchFieldError.
        /// </summary>
        public static IntPtr FindClass(string classname) => Named("class:" + classname);
        public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(className);
            return cachedJniClassHandle;
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => Named("method:" + kls + ":" + name + signature);
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => Named("static:" + kls + ":" + name + signature);
        public static IntPtr GetFieldID(IntPtr kls, string name, string signature) => Named("field:" + kls + ":" + name + signature);
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) => Named("sfield:" + kls + ":" + name + signature);
        /// <summary>
        /// Every non-null object reports the java/lang/Object class here, not its own class.
        /// </summary>
        public static IntPtr GetObjectClass(IntPtr jobject) => jobject == IntPtr.Zero ? IntPtr.Zero : FindClass("java/lang/Object");
        /// <summary>
        /// Always java/lang/Object for a live handle; on Android this names the object's actual
        /// class.
        /// </summary>
        public static string GetClassNameFromInstance(IntPtr jobject) => jobject == IntPtr.Zero ? null : "java/lang/Object";
        /// <summary>
        /// Any non-null handle passes as an instance of any class, so type checks never fail; a
        /// null handle gives false here, while JNI counts a null object as an instance of every
        /// class.
        /// </summary>
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => obj != IntPtr.Zero;

        /// <summary>The JNI name of a managed type: its [Register] name, else its full name with '/'.</summary>
        public static string GetJniName(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            foreach (RegisterAttribute r in type.GetCustomAttributes(typeof(RegisterAttribute), false))
                return r.Name.Replace('.', '/');
            return (type.Namespace == null ? "" : type.Namespace.ToLowerInvariant().Replace('.', '/') + "/") + type.Name;
        }

        /// <summary>
        /// Neither class, constructor nor arguments are looked at and no constructor runs; each
        /// call just takes a fresh handle, and FinishCreateInstance does nothing.
        /// </summary>
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => Java.Lang.Object.NewPeerHandle();
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => Java.Lang.Object.NewPeerHandle();
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters) => Java.Lang.Object.NewPeerHandle();
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters) => Java.Lang.Object.NewPeerHandle();
        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters) => Java.Lang.Object.NewPeerHandle();
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }

        /// <summary>
        /// The same handle comes back, so a global reference equals its source and deleting it
        /// frees nothing; JNI hands out a new reference that DeleteGlobalRef must release.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        /// <summary>
        /// No local reference is made: the peer's own handle comes back, and DeleteLocalRef on it
        /// does nothing.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : Java.Lang.Object.NewPeerHandle();
        /// <summary>
        /// Strings do not round-trip: a handle from NewString reads back as null, and the ownership
        /// argument is ignored.
        /// </summary>
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : Java.Lang.Object.NewPeerHandle();
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
        /// <summary>
        /// Arrays do not round-trip either: GetArray gives null for any handle, and neither
        /// CopyArray moves any element.
        /// </summary>
        public static void CopyArray<T>(IntPtr src, T[] dest) { }
        public static void CopyArray<T>(T[] src, IntPtr dest) { }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) { }
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* args) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) { }
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) { }
        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) { }
        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* args) { }

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static bool GetBooleanField(IntPtr jobject, IntPtr jfieldID) => default;
        public static bool GetStaticBooleanField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, bool value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, bool value) { }

        public static sbyte CallByteMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe sbyte CallByteMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static sbyte CallNonvirtualByteMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe sbyte CallNonvirtualByteMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static sbyte CallStaticByteMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe sbyte CallStaticByteMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static sbyte GetByteField(IntPtr jobject, IntPtr jfieldID) => default;
        public static sbyte GetStaticByteField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, sbyte value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, sbyte value) { }

        public static char CallCharMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe char CallCharMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static char CallNonvirtualCharMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe char CallNonvirtualCharMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static char CallStaticCharMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe char CallStaticCharMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static char GetCharField(IntPtr jobject, IntPtr jfieldID) => default;
        public static char GetStaticCharField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, char value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, char value) { }

        public static short CallShortMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe short CallShortMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static short CallNonvirtualShortMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe short CallNonvirtualShortMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static short CallStaticShortMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe short CallStaticShortMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static short GetShortField(IntPtr jobject, IntPtr jfieldID) => default;
        public static short GetStaticShortField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, short value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, short value) { }

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static int GetIntField(IntPtr jobject, IntPtr jfieldID) => default;
        public static int GetStaticIntField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, int value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, int value) { }

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static long GetLongField(IntPtr jobject, IntPtr jfieldID) => default;
        public static long GetStaticLongField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, long value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, long value) { }

        public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe float CallFloatMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static float GetFloatField(IntPtr jobject, IntPtr jfieldID) => default;
        public static float GetStaticFloatField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, float value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, float value) { }

        public static double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => default;
        public static double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => default;
        public static unsafe double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => default;
        public static double GetDoubleField(IntPtr jobject, IntPtr jfieldID) => default;
        public static double GetStaticDoubleField(IntPtr jclass, IntPtr jfieldID) => default;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, double value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, double value) { }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => LibraryObject(jobject, jmethod);
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => LibraryObject(jobject, jmethod);
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] args) => LibraryObject(jobject, jmethod);
        public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* args) => LibraryObject(jobject, jmethod);
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] args) => LibraryObject(jclass, jmethod);
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => LibraryObject(jclass, jmethod);
        // The two objects that a library always hands back, each one for its holder: the BLE button library's
        // (io.telrivo.poiclib) manager, a device library whose calls answer as above, so it scans and finds no
        // buttons, and the chart library's (com.jalrevex.graphview) graph style. Every other object call gives null.
        static IntPtr LibraryObject(IntPtr holder, IntPtr jmethod) =>
            jmethod == GetStaticMethodID(FindClass("io/telrivo/poiclib/TelrivoManager"), "getManager", "()Lio/telrivo/poiclib/TelrivoManager;")
            || jmethod == GetMethodID(FindClass("com/jalrevex/graphview/GraphView"), "getGraphViewStyle", "()Lcom/jalrevex/graphview/GraphViewStyle;")
                ? Named("object:" + holder + ":" + jmethod) : IntPtr.Zero;
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => IntPtr.Zero;
        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => IntPtr.Zero;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr value) { }
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, IntPtr value) { }
    }

    /// <summary>One JNI argument: an 8-byte union of the Java primitive types and a reference.</summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct JValue
    {
        [System.Runtime.InteropServices.FieldOffset(0)] bool z;
        [System.Runtime.InteropServices.FieldOffset(0)] sbyte b;
        [System.Runtime.InteropServices.FieldOffset(0)] char c;
        [System.Runtime.InteropServices.FieldOffset(0)] short s;
        [System.Runtime.InteropServices.FieldOffset(0)] int i;
        [System.Runtime.InteropServices.FieldOffset(0)] long j;
        [System.Runtime.InteropServices.FieldOffset(0)] float f;
        [System.Runtime.InteropServices.FieldOffset(0)] double d;
        [System.Runtime.InteropServices.FieldOffset(0)] IntPtr l;

        public JValue(bool value) : this() { z = value; }
        public JValue(sbyte value) : this() { b = value; }
        public JValue(char value) : this() { c = value; }
        public JValue(short value) : this() { s = value; }
        public JValue(int value) : this() { i = value; }
        public JValue(long value) : this() { j = value; }
        public JValue(float value) : this() { f = value; }
        public JValue(double value) : this() { d = value; }
        public JValue(IntPtr value) : this() { l = value; }
        public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }
    }

    /// <summary>Wraps the managed entry points that Java would call; with no Java VM the delegate is used as it is.</summary>
    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate comes back unwrapped, so its exceptions reach the caller directly;
        /// Xamarin.Android's wrapper catches them and passes them on to the Java side.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg ?? throw new ArgumentNullException(nameof(dlg));
    }

    /// <summary>Marks an int parameter or return value that stands for a generated enum.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    /// <summary>Resource ids of the libraries are fixed numbers in this build; there is nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    public static partial class Extensions
    {
        /// <summary>The peer itself as TResult; a peer that is not one is an invalid cast, as in the JNI check.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            // Only a managed cast is tried: an object whose managed peer is another type fails
            // here even if it implements TResult on the Java side, where Xamarin.Android's
            // JavaCast would make a new TResult peer for it.
            return instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
        }
    }

    /// <summary>The name Android.Runtime.TypeManager that some generated registrations use for Java.Interop.TypeManager.</summary>
    public static class TypeManager
    {
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) => Java.Interop.TypeManager.RegisterPackages(packages, lookups);
        public static string LookupTypeMapping(string[] mappings, string javaType) => Java.Interop.TypeManager.LookupTypeMapping(mappings, javaType);
    }
}
