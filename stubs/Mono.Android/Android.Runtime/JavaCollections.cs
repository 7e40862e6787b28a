// Stand-in for the Android platform: Android.Runtime.JavaArray<T> and JavaList, the bindings' views of Java
// arrays and lists. No Java VM stands behind them: a null handle is a null list, any other handle a Java
// object whose content cannot be read (empty); a managed list handed over gets a handle of its own.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    public sealed class JavaArray<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : Array.Empty<T>();
        public static IntPtr ToLocalJniHandle(IList<T> value) => value == null ? IntPtr.Zero : NewPeerHandle();
    }

    public sealed class JavaList : Java.Lang.Object
    {
        public static IList FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : ArrayList.ReadOnly(new ArrayList());
        public static IntPtr ToLocalJniHandle(IList value) => value == null ? IntPtr.Zero : NewPeerHandle();
    }

    public sealed class JavaList<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : new List<T>().AsReadOnly();
        public static IntPtr ToLocalJniHandle(IList<T> value) => value == null ? IntPtr.Zero : NewPeerHandle();
    }
}
